/*
 * Exposes the resource selector manager of its owner.
 */
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign {
	public interface IResourceOwner {
		RMSelectorMgr 	Resources		{get;}
	}
}
