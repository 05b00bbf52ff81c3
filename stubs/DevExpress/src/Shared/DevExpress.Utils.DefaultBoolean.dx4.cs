// Stand-in for DevExpress.Utils.DefaultBoolean (owned by dx1): the members charts and layout items use.
namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}
