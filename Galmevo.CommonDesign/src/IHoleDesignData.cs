/*
 * Gives read access to a hole's design RL.
 */
using QuateLio;

using CDDefinitions = Galmevo.CommonDesign.CDDefinitions;
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign {
	#region interface IHoleDesign
	public interface IHoleDesignData {
		double RL				{get;}
	}
	#endregion
}
