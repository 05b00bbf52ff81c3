// Stand-in for DevExpress.Utils.Controls.ExpandButtonMode (owned by dx1): the members layout groups use.
namespace DevExpress.Utils.Controls
{
    public enum ExpandButtonMode { Normal, Inverted }
}
