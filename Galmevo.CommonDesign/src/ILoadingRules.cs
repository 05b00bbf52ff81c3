/*
 * Applies loading rules to a hole's loading, reading hole values from ILoadingRulesHoleData, and
 * finds or applies product substitutions.
 */
using Galmevo.RMLibrary.Classes;

using CDDefinitions = Galmevo.CommonDesign.CDDefinitions;
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign {
	public interface ILoadingRules {
		bool ApplyRules(HoleLoading loading, ILoadingRulesHoleData dataSource);
		/// <summary>
		/// This overload also takes the old rule preferences and an applyRule number. Both
		/// overloads return a bool.
		/// </summary>
		bool ApplyRules(HoleLoading loading, ILoadingRulesHoleData dataSource, OldHoleLoadingRules prefs, int applyRule);
		bool HasRule(string name);
		void ApplyProductSubstitutions(RMProductSubstitutions substitutions);
		void FindProductSubstitutions(RMProductSubstitutions substitutions);
	}
}
