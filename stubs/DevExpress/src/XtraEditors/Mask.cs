// Stand-in for DevExpress.XtraEditors.Mask: an editor's input mask, used here as its number or date format.
namespace DevExpress.XtraEditors.Mask
{
    public partial class MaskProperties
    {
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
    }

    /// <summary>Mask settings by name; "mask" is the edit mask (the one setting the callers make).</summary>
    public partial class MaskSettings
    {
        private readonly MaskProperties _mask;
        internal MaskSettings(MaskProperties mask) { _mask = mask; }

        public void Set(string name, object value)
        {
            if (name == "mask") _mask.EditMask = value as string ?? "";
        }
    }
}
