/*
 * Tests rule-based loading by applying a short list of rules to a fixed test hole and checking
 * which rule's loading the hole receives. Rules() builds three rules in a set order: wet, then
 * short, then a rule with no conditions. The theory checks that the first rule met wins and that
 * the template is stretched to the hole's length. Other facts cover ID pattern matching, mirrored
 * relabelling of domain values in conditions, and a loading left as it was when no rule is met.
 */
using System;
using System.Linq;
using Galmevo.CommonDesign;
using Xunit;

namespace Tests.CommonDesign
{
    /// <summary>The hole data a loading rule tests: a hole of a given length, 89 mm, dry.</summary>
    internal class RuleHole : ILoadingRulesHoleData
    {
        /// <summary>
        /// Twelve metres by default, which passes neither the short-hole test (&lt; 10) nor the
        /// deep-hole test (&gt; 30); Grade reads this same value, so setting Length moves both.
        /// </summary>
        public double Length { get; set; } = 12;
        public double Diameter => 89;
        public double Angle => 90;
        public double Burden => 2;
        public double Spacing => 2.5;
        public double HoleArea => 5;
        public double Grade => Length;
        public double AmtWater { get; set; }
        public double WetSides => 0;
        public double Backfill => 0;
        /// <summary>
        /// Wetness depends only on the water amount, so AmtWater = 2 makes the hole wet and meets
        /// the wet rule's IsWet equal "true" condition.
        /// </summary>
        public bool IsWet => AmtWater > 0;
        public int RowNum => 1;
        public int RevRowNum => 1;
        public int HoleType { get; set; }
        public int MaterialType => 0;
        public double GetIntercept(int intercept) => 0;
        public int GetFirstInterceptBelowCollar() => 0;
        public double HorizonArea(double depth) => HoleArea;
        public string HoleID { get; set; } = "H1";
        public double Temperature => 20;
        public double? SpecificEnergy => null;
        public HoleDesignData GetDesignData() => null;
        public bool ProfileAvailable => false;
        public double GetProfile(double depth) => 0;
        public void GetProfileStats(out double max, out double min, out double average) { max = min = average = 0; }
        public double GetDeckLength(int ideck) => 0;
        public double? UnchargedCollar => null;
    }

    /// <summary>
    /// Rule-based loading: the first rule whose conditions a hole meets gives it its loading,
    /// stretched to the hole's length.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class RulesTests : IDisposable
    {
        /// <summary>
        /// The context set up here is static and shared, and the BaseBlastContext collection keeps
        /// these classes from running in parallel against it.
        /// </summary>
        public RulesTests()
        {
            BlastContext.SetupTest();
        }

        public void Dispose()
        {
            // Clearing the context lets the next test's SetupTest start from nothing.
            BlastContext.Context = null;
        }

        /// <summary>
        /// Rule order matters because ApplyRules takes the first rule met, so a wet 8 m hole gets
        /// the wet loading and not the short one; the last rule has no conditions and so takes
        /// every hole that reaches it.
        /// </summary>
        internal static OldHoleLoadingRules Rules()
        {
            var rules = new OldHoleLoadingRules();
            HoleLoadingRule wet = rules.AddRule();
            wet.Description = "Wet holes";
            wet.AddCondition(RuleDataValue.IsWet, RuleCondition.rcEqual, "true");
            // Each rule starts from the same two-deck template, air above emulsion, and then
            // changes a single deck.
            wet.Loading.AssignData(LoadingTests.Loading());
            wet.Loading.Decks[1].Explosive = LoadingTests.Product("Emulsion");
            HoleLoadingRule shortHoles = rules.AddRule();
            shortHoles.Description = "Short holes";
            shortHoles.AddCondition(RuleDataValue.HoleLength, RuleCondition.rcLessThan, "10");
            shortHoles.Loading.AssignData(LoadingTests.Loading());
            shortHoles.Loading.Decks[1].Explosive = LoadingTests.Product("ANFO");
            HoleLoadingRule others = rules.AddRule();
            others.Description = "Other holes";
            others.Loading.AssignData(LoadingTests.Loading());
            // This rule replaces the top deck, so its bottom deck stays emulsion.
            others.Loading.Decks[0].Explosive = LoadingTests.Product("ANFO");
            return rules;
        }

        /// <summary>
        /// Example: 8 m dry meets only the short rule (8 &lt; 10), giving ANFO at the bottom; 20 m
        /// dry falls through to the last rule, whose bottom deck is still emulsion; 8 m with 2 of
        /// water is wet, and the wet rule comes first.
        /// </summary>
        [Theory]
        [InlineData(8, 0, "Short holes", "ANFO", 6)]
        [InlineData(20, 0, "Other holes", "Emulsion", 18)]
        [InlineData(8, 2, "Wet holes", "Emulsion", 6)]
        public void RuleChosenForAHole(double length, double water, string rule, string bottomProduct, double bottomLength)
        {
            var hole = new RuleHole { Length = length, AmtWater = water };
            var loading = new HoleLoading { Diameter = 89, Length = length };

            // A true result means some rule was met, and its Description becomes the loading's
            // TemplateName.
            Assert.True(Rules().ApplyRules(loading, hole));
            Assert.Equal(rule, loading.TemplateName);
            Assert.Equal(bottomProduct, loading.Decks[loading.NumDecks - 1].Explosive.Name);
            // The stretch goes to the bottom deck and leaves the 2 m top deck alone: 8 m gives 8 −
            // 2 = 6 and 20 m gives 20 − 2 = 18.
            Assert.Equal(bottomLength, loading.Decks[loading.NumDecks - 1].Length, 6);
            Assert.Equal(length, loading.Length, 6);
        }

        [Fact]
        public void HoleIDMatchesRuleTakesOnlyWholeIDs()
        {
            var rules = new OldHoleLoadingRules();
            HoleLoadingRule aHoles = rules.AddRule();
            aHoles.Description = "A holes";
            aHoles.AddCondition(RuleDataValue.HoleID, RuleCondition.rcMatches, "A*");
            aHoles.Loading.AssignData(LoadingTests.Loading());

            // "A12" starts with A, so "A*" matches it.
            Assert.True(rules.ApplyRules(new HoleLoading { Diameter = 89, Length = 12 }, new RuleHole { HoleID = "A12" }));
            // "XA12" contains "A12" but does not start with A, so the pattern is matched against
            // the whole ID and no rule applies.
            Assert.False(rules.ApplyRules(new HoleLoading { Diameter = 89, Length = 12 }, new RuleHole { HoleID = "XA12" }));
        }

        [Fact]
        public void DomainsRelabelledAsAMirror()
        {
            // With 5 domains, 1 and 5 trade places, 2 becomes 4, and 3 stays.
            OldHoleLoadingRules rules = Rules();
            // These four conditions go after the wet rule's IsWet condition, which stays first.
            foreach (string domain in new[] { "1", "2", "3", "5" })
                rules.Rules[0].AddCondition(RuleDataValue.HoleType, RuleCondition.rcEqual, domain);

            // Each value v becomes 5 + 1 − v: 1→5, 2→4, 3→3, 5→1.
            rules.RelabelDomains(5);

            // Skip(1) passes over the IsWet condition, which is not a domain condition.
            Assert.Equal(new[] { "5", "4", "3", "1" }, rules.Rules[0].Conditions.Skip(1).Select(c => c.Value));
        }

        [Fact]
        public void NoRuleMetKeepsTheLoading()
        {
            var rules = new OldHoleLoadingRules();
            HoleLoadingRule deep = rules.AddRule();
            deep.Description = "Deep holes";
            deep.AddCondition(RuleDataValue.HoleLength, RuleCondition.rcGreaterThan, "30");
            deep.Loading.AssignData(LoadingTests.Loading());
            HoleLoading loading = LoadingTests.Loading();

            // The 12 m default hole fails the 30 m test, so ApplyRules returns false and the
            // loading keeps its air and emulsion decks.
            Assert.False(rules.ApplyRules(loading, new RuleHole()));
            Assert.Equal(new[] { "Air", "Emulsion" }, new[] { loading.Decks[0].Explosive.Name, loading.Decks[1].Explosive.Name });
        }
    }
}
