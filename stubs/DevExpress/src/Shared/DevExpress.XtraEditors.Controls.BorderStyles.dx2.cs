// Stand-in piece (helper dx2) of DevExpress.XtraEditors.Controls.BorderStyles: the members bars use.
namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { NoBorder }
}
