/*
 * Describes a length span from StartLength to EndLength, with the range decks that apply in it.
 */
using System.Linq;

namespace Cosmos.HoleLogic.DesignAdjustments.Actions
{
    public class ChangeDesignRange
    {
        public decimal StartLength { get; set; }

        public decimal EndLength { get; set; }

        public ChangeDesignRangeDeck[] Decks { get; set; }

        #region Copy

        public ChangeDesignRange DeepCopy()
        {
            // Null Decks and null entries are kept as null, and every other deck is copied one by
            // one.
            return new ChangeDesignRange
            {
                Decks = this.Decks?.Select(x => x?.DeepCopy()).ToArray(),
                EndLength = this.EndLength,
                StartLength = this.StartLength
            };
        }

        #endregion
    }
}
