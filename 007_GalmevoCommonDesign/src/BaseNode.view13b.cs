using System.Linq;

namespace Galmevo.CommonDesign
{
    // Members of BaseNode that 009's timing playback calls; piece written by view13b until 007 holds them.
    public abstract partial class BaseNode
    {
        /// <summary>True for a hole whose charges fire with no in-hole delay (an instantaneous detonator).</summary>
        public bool IsInstantaneous()
        {
            return this is BaseHole hole && hole.Charges != null
                && hole.Charges.Where(x => x.NomInholeTime < MAX_FIRING_TIME).All(x => x.NomInholeTime == 0);
        }
    }
}
