// Stand-in for DevExpress.Utils.Drawing and DevExpress.Utils.Controls: the state and mode enums callers set.
namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }
}

namespace DevExpress.Utils.Controls
{
    public enum ExpandButtonMode { Normal, Inverted }
}
