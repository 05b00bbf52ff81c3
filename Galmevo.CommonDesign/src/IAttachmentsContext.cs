/*
 * Gives the file attachments of a blast as a sequence of streams.
 */
using System.Collections.Generic;
using CDDefinitions = Galmevo.CommonDesign.CDDefinitions;

namespace Galmevo.CommonDesign
{
	public interface IAttachmentsContext {
		IEnumerable<FileAttachmentStream> GetFileStreams();
	}
}
