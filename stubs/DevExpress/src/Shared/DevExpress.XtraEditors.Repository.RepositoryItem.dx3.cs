// Piece (from dx3, for the grid and tree list) of the stand-in for the repository items, owned by dx1: the agreed
// contract (CreateEditor), the text a grid cell shows for a value, and the check edit the grid draws as a box.
namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem : System.ComponentModel.Component
    {
        public virtual BaseEdit CreateEditor() => null;

        public virtual string GetDisplayText(object editValue) => editValue?.ToString() ?? "";
    }

    public partial class RepositoryItemCheckEdit : RepositoryItem
    {
    }
}
