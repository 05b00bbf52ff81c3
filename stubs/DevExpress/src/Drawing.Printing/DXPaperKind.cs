// Stand-in for DevExpress.Drawing.Printing.DXPaperKind: a paper kind that converts to and from
// System.Drawing.Printing.PaperKind, since callers assign either to the same page setting.
using System.Drawing.Printing;

namespace DevExpress.Drawing.Printing
{
    public partial struct DXPaperKind
    {
        public static readonly DXPaperKind A4 = PaperKind.A4;

        private readonly PaperKind _Kind;
        private DXPaperKind(PaperKind kind) { _Kind = kind; }

        public static implicit operator DXPaperKind(PaperKind kind) => new DXPaperKind(kind);
        public static implicit operator PaperKind(DXPaperKind kind) => kind._Kind;
        public override string ToString() => _Kind.ToString();
    }
}
