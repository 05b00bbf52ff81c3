/*
 * Groups the initiators for one charge over a span from StartLength to EndLength, with a copy
 * method that duplicates each initiator.
 */
using System.Linq;

namespace Cosmos.HoleLogic.DesignAdjustments.Actions
{
    public class ChangeDesignInitiatorRange
    {
        public int ChargeNumber { get; set; }

        public decimal StartLength { get; set; }

        public decimal EndLength { get; set; }

        public ChangeDesignInitiator[] Initiators { get; set; }

        #region Copy

        public ChangeDesignInitiatorRange DeepCopy()
        {
            // A null Initiators array stays null. A null entry would throw, because each element
            // is copied with a direct call.
            return new ChangeDesignInitiatorRange
            {
                ChargeNumber = this.ChargeNumber,
                EndLength = this.EndLength,
                StartLength = this.StartLength,
                Initiators = this.Initiators?.Select(x => x.DeepCopy()).ToArray(),
            };
        }

        #endregion
    }
}
