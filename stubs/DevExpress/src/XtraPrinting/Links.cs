// Stand-in for DevExpress.XtraPrinting links: a link asks its printable for the bricks of each area and lays them
// out into the pages of its printing system, with its paper, orientation, margins and page header/footer.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.Drawing.Printing;
using DevExpress.XtraPrinting.Native;

namespace DevExpress.XtraPrinting
{
    public partial class PageArea
    {
        /// <summary>Up to three texts: left, centre and right.</summary>
        public StringCollection Content { get; } = new StringCollection();
        public BrickAlignment LineAlignment { get; set; } = BrickAlignment.Near;
        public Font Font { get; set; } = new Font("Tahoma", 9f);

        internal IEnumerable<PlacedBrick> CreateBricks(SizeF area)
        {
            var horz = new[] { BrickAlignment.Near, BrickAlignment.Center, BrickAlignment.Far };
            for (int i = 0; i < Math.Min(3, Content.Count); i++)
                if (!string.IsNullOrEmpty(Content[i]))
                    yield return new PlacedBrick(new TextBrick { Text = Content[i], Font = Font, HorzAlignment = horz[i], VertAlignment = LineAlignment },
                        new RectangleF(PointF.Empty, area));
        }
    }

    public partial class PageHeaderArea : PageArea { }
    public partial class PageFooterArea : PageArea { }

    public partial class PageHeaderFooter
    {
        public PageHeaderArea Header { get; } = new PageHeaderArea();
        public PageFooterArea Footer { get; } = new PageFooterArea();
    }

    public partial class LinkBase : Component, ILink
    {
        private PrintingSystemBase _PrintingSystem;

        public LinkBase() { }
        public LinkBase(IContainer container) { container?.Add(this); }
        public LinkBase(PrintingSystemBase ps) { PrintingSystemBase = ps; }

        public PrintingSystemBase PrintingSystemBase
        {
            get { return _PrintingSystem; }
            set
            {
                _PrintingSystem = value;
                if (value != null && !value.Links.Contains(this))
                    value.Links.Add(this);
            }
        }

        public PrintingSystemBase PrintingSystem => _PrintingSystem;
        public DXPaperKind PaperKind { get; set; } = System.Drawing.Printing.PaperKind.A4;
        public bool Landscape { get; set; }
        /// <summary>Hundredths of an inch.</summary>
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        /// <summary>A PageHeaderFooter (an empty one at first), printed in the top and bottom margins of every page.</summary>
        public object PageHeaderFooter { get; set; } = new PageHeaderFooter();

        public event CreateAreaEventHandler CreateReportFooterArea;

        /// <summary>Rebuilds the printing system's pages from this link, with this link's page settings.</summary>
        public void CreateDocument()
        {
            var ps = _PrintingSystem ?? (PrintingSystemBase = new PrintingSystem());
            ps.PageSettings.Assign(Landscape, PaperKind, Margins);
            ps.ActiveLink = this;
            var builder = new PageBuilder(ps.PageSettings.PageSize, Margins);
            CreateAreas(ps, builder);
            var header = PageHeaderFooter as PageHeaderFooter;
            if (header != null)
            {
                builder.AddMarginalArea(true, header.Header.CreateBricks(builder.HeaderSize));
                builder.AddMarginalArea(false, header.Footer.CreateBricks(builder.FooterSize));
            }
            ps.Pages.Clear();
            ps.Pages.AddRange(builder.Finish());
            ps.OnDocumentChanged();
        }

        /// <summary>Pages are always built at once, whatever the caller asks.</summary>
        public void CreateDocument(bool buildInBackground) => CreateDocument();

        /// <summary>Adds this link's areas to the pages being built.</summary>
        protected internal virtual void CreateAreas(PrintingSystemBase ps, PageBuilder builder) { }

        /// <summary>Runs one area: the graph collects its bricks, which go to the flow or the margins.</summary>
        protected void CreateArea(PrintingSystemBase ps, PageBuilder builder, string areaName, Action<BrickGraphics> create)
        {
            bool header = areaName == "MarginalHeader", footer = areaName == "MarginalFooter";
            ps.Graph.BeginArea(header ? builder.HeaderSize : footer ? builder.FooterSize : builder.ContentSize);
            create(ps.Graph);
            if (areaName == "ReportFooter")
                CreateReportFooterArea?.Invoke(this, new CreateAreaEventArgs(ps.Graph));
            var bricks = ps.Graph.EndArea();
            if (header || footer)
                builder.AddMarginalArea(header, bricks);
            else
                builder.AddFlowArea(bricks);
        }

        public void ShowPreview()
        {
            CreateDocument();
            _PrintingSystem.PreviewFormEx.Show();
        }

        public void ShowPreviewDialog(IWin32Window owner)
        {
            CreateDocument();
            _PrintingSystem.PreviewFormEx.ShowDialog(owner);
        }

        public void Print()
        {
            CreateDocument();
            _PrintingSystem.Print();
        }

        public void ExportToPdf(string filePath)
        {
            CreateDocument();
            _PrintingSystem.ExportToPdf(filePath);
        }
    }

    /// <summary>
    /// Prints a component: an IBasePrintable creates its areas itself; any other control is printed as a picture of
    /// itself in the detail area, as wide as the page.
    /// </summary>
    public partial class PrintableComponentLink : LinkBase
    {
        private static readonly string[] Areas = { "MarginalHeader", "ReportHeader", "Detail", "ReportFooter", "MarginalFooter" };

        public PrintableComponentLink() { }
        public PrintableComponentLink(IContainer container) : base(container) { }
        public PrintableComponentLink(PrintingSystemBase ps) : base(ps) { }

        public object Component { get; set; }

        protected internal override void CreateAreas(PrintingSystemBase ps, PageBuilder builder)
        {
            var printable = Component as IBasePrintable;
            printable?.Initialize(ps, this);
            foreach (var area in Areas)
                CreateArea(ps, builder, area, graph =>
                {
                    if (printable != null)
                        printable.CreateArea(area, graph);
                    else if (area == "Detail" && Component is System.Windows.Forms.Control control)
                        DrawControl(control, graph);
                });
            printable?.Finalize(ps, this);
        }

        private static void DrawControl(System.Windows.Forms.Control control, BrickGraphics graph)
        {
            if (control.Width <= 0 || control.Height <= 0)
                return;
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            var unit = graph.PageUnit;
            graph.PageUnit = DevExpress.Drawing.DXGraphicsUnit.Pixel;
            float scale = Math.Min(1f, graph.ClientPageSize.Width / control.Width);
            graph.DrawImage(bitmap, new RectangleF(0, 0, control.Width * scale, control.Height * scale), BorderSide.None, Color.White);
            graph.PageUnit = unit;
        }
    }
}

namespace DevExpress.XtraPrintingLinks
{
    using DevExpress.XtraPrinting;
    using DevExpress.XtraPrinting.Native;

    /// <summary>Prints its links one after another, each from a new page, with its own page settings and header/footer.</summary>
    public partial class CompositeLink : LinkBase
    {
        public CompositeLink() { }
        public CompositeLink(PrintingSystemBase ps) : base(ps) { }

        public LinkCollection Links { get; } = new LinkCollection(null);

        protected internal override void CreateAreas(PrintingSystemBase ps, PageBuilder builder)
        {
            foreach (var link in Links)
            {
                builder.BreakPage();
                link.CreateAreas(ps, builder);
            }
        }
    }
}
