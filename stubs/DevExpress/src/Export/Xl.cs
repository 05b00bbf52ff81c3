// Stand-in for DevExpress.Export.Xl: callers only import the namespace; nothing in it is used.
namespace DevExpress.Export.Xl
{
    internal static class NamespaceNote { }
}
