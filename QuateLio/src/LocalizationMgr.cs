using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace QuateLio
{
    /// <summary>
    /// The user interface culture, and re-applying a form's localised resources when it changes.
    /// </summary>
    public static class LocalizationMgr
    {
        public static string CurrentCultureName => CultureInfo.CurrentUICulture.Name;

        /// <summary>
        /// Applies the resources of every control inside parent, by the control's name.
        /// </summary>
        public static void RefreshControlResources(ComponentResourceManager resources, Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                resources.ApplyResources(control, control.Name);
                RefreshControlResources(resources, control);
            }
        }
    }
}
