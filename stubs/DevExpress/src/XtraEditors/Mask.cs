// Stand-in for DevExpress.XtraEditors.Mask: an editor's input mask, used here as its number or date format.
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Mask
{
    public partial class MaskProperties
    {
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
    }

    /// <summary>Mask settings by name; "mask" is the edit mask.</summary>
    public partial class MaskSettings
    {
        private readonly MaskProperties _mask;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        internal MaskSettings(MaskProperties mask) { _mask = mask; }

        public void Set(string name, object value)
        {
            _values[name] = value;
            if (name == "mask") _mask.EditMask = value as string ?? "";
        }
    }
}
