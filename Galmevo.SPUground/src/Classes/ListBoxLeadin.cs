/*
 * List box entry for a logger that shows its name, or the disconnected-holes caption when no
 * logger is set.
 */
using Galmevo.SPUground.Entities;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Classes
{
    class ListBoxLeadin
    {
        public SPUGLogger leadin
		{ get; set; }

		public override string ToString()
		{
			if (leadin != null)
				return leadin.Name;

			return strResources.stDisconnectedHoles;
		}
    }
}
