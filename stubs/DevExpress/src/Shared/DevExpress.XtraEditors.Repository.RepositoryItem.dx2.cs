// Stand-in piece (helper dx2, for bar edit items) of DevExpress.XtraEditors.Repository.RepositoryItem: the agreed contract only.

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        public virtual BaseEdit CreateEditor() => new BaseEdit { Properties = this };
    }
}
