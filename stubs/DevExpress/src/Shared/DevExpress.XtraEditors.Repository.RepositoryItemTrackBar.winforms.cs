// Stand-in piece for DevExpress.XtraEditors.Repository.RepositoryItemTrackBar: AutoSize, which the timing
// window's designer sets on a Calnoza.WinForms.WinControls track bar item, until the editors' piece is merged.
namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemTrackBar
    {
        /// <summary>Whether the editor keeps the track bar's own height (false: it takes the height it is given).</summary>
        public bool AutoSize { get; set; } = true;
    }
}
