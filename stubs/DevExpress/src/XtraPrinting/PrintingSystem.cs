// Stand-in for DevExpress.XtraPrinting.PrintingSystem: holds the pages its links create, their page settings, the
// preview, printing through System.Drawing.Printing and PDF export (handed on to DevExpress.Printing.Native).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.Drawing.Printing;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraPrinting.Preview;
using SysPaperKind = System.Drawing.Printing.PaperKind;

namespace DevExpress.XtraPrinting
{
    /// <summary>A laid out page: its size and its bricks, in document units (1/300 inch).</summary>
    public partial class Page
    {
        public Page(SizeF size) { Size = size; }
        public SizeF Size { get; }
        public List<PlacedBrick> Bricks { get; } = new List<PlacedBrick>();
        public bool Landscape => Size.Width > Size.Height;

        public void Draw(IBrickCanvas canvas)
        {
            foreach (var b in Bricks)
                b.Brick.Draw(canvas, b.Rect);
        }
    }

    public partial class XtraPageSettings
    {
        private readonly PrintingSystemBase _PrintingSystem;
        private bool _Landscape;
        private DXPaperKind _PaperKind = SysPaperKind.A4;

        internal XtraPageSettings(PrintingSystemBase ps) { _PrintingSystem = ps; }

        /// <summary>Hundredths of an inch.</summary>
        public Margins Margins { get; private set; } = new Margins(100, 100, 100, 100);

        public bool Landscape
        {
            get { return _Landscape; }
            set { if (value != _Landscape) { _Landscape = value; _PrintingSystem.OnPageSettingsChanged(); } }
        }

        public DXPaperKind PaperKind
        {
            get { return _PaperKind; }
            set { if ((SysPaperKind)value != (SysPaperKind)_PaperKind) { _PaperKind = value; _PrintingSystem.OnPageSettingsChanged(); } }
        }

        /// <summary>The page in document units.</summary>
        public SizeF PageSize => GetPageSize(_PaperKind, _Landscape);

        internal void Assign(bool landscape, DXPaperKind kind, Margins margins)
        {
            _Landscape = landscape;
            _PaperKind = kind;
            Margins = (Margins)margins.Clone();
        }

        /// <summary>Paper sizes in hundredths of an inch; kinds not listed print on A4.</summary>
        private static readonly Dictionary<SysPaperKind, Size> Sizes = new Dictionary<SysPaperKind, Size>
        {
            { SysPaperKind.A3, new Size(1169, 1654) }, { SysPaperKind.A4, new Size(827, 1169) },
            { SysPaperKind.A5, new Size(583, 827) }, { SysPaperKind.B4, new Size(984, 1390) },
            { SysPaperKind.B5, new Size(717, 1012) }, { SysPaperKind.Letter, new Size(850, 1100) },
            { SysPaperKind.Legal, new Size(850, 1400) }, { SysPaperKind.Tabloid, new Size(1100, 1700) },
            { SysPaperKind.Executive, new Size(725, 1050) },
        };

        /// <summary>
        /// Any paper kind missing from the table, Custom included, gets A4's size in this stub,
        /// whereas DevExpress also supports custom paper sizes.
        /// </summary>
        public static SizeF GetPageSize(SysPaperKind kind, bool landscape)
        {
            Size s;
            if (!Sizes.TryGetValue(kind, out s))
                s = Sizes[SysPaperKind.A4];
            return landscape ? new SizeF(s.Height * 3f, s.Width * 3f) : new SizeF(s.Width * 3f, s.Height * 3f);
        }
    }

    public partial class PdfDocumentOptions
    {
        public string Author { get; set; } = "";
        public string Application { get; set; } = "";
        public string Subject { get; set; } = "";
        public string Title { get; set; } = "";
    }

    public partial class PdfExportOptions
    {
        public PdfDocumentOptions DocumentOptions { get; } = new PdfDocumentOptions();
        public bool Compressed { get; set; } = true;
        public bool ConvertImagesToJpeg { get; set; }
        public PdfJpegImageQuality ImageQuality { get; set; } = PdfJpegImageQuality.High;
    }

    public partial class PrintPreviewOptions
    {
        /// <summary>The file name the preview offers when it exports.</summary>
        public string DefaultFileName { get; set; } = "Document";
    }

    public partial class ExportOptions
    {
        public PdfExportOptions Pdf { get; } = new PdfExportOptions();
        public PrintPreviewOptions PrintPreview { get; } = new PrintPreviewOptions();
    }

    public partial class LinkCollection : Collection<LinkBase>
    {
        private readonly PrintingSystemBase _Owner;
        internal LinkCollection(PrintingSystemBase owner) { _Owner = owner; }

        public void AddRange(object[] links)
        {
            foreach (LinkBase link in links)
                Add(link);
        }

        protected override void InsertItem(int index, LinkBase item)
        {
            base.InsertItem(index, item);
            if (_Owner != null)
                item.PrintingSystemBase = _Owner;
        }
    }

    public partial class PrintingSystemBase : Component, IPrintingSystem, ISupportInitialize
    {
        private PrintPreviewFormEx _PreviewForm;
        private int _UpdateCount;

        public PrintingSystemBase()
        {
            PageSettings = new XtraPageSettings(this);
            Links = new LinkCollection(this);
        }

        public PrintingSystemBase(IContainer container) : this() { container?.Add(this); }

        public LinkCollection Links { get; }
        public XtraPageSettings PageSettings { get; }
        public BrickGraphics Graph { get; } = new BrickGraphics();
        public List<Drawing.Watermark> Watermarks { get; } = new List<Drawing.Watermark>();
        public ExportOptions ExportOptions { get; } = new ExportOptions();
        public List<Page> Pages { get; } = new List<Page>();

        public event EventHandler PageSettingsChanged;
        public event MarginsChangeEventHandler AfterMarginsChange;
        /// <summary>Raised when the pages were rebuilt, outside Begin/End.</summary>
        public event EventHandler DocumentChanged;

        /// <summary>The link that created the pages last; page setup in the preview goes to it as well.</summary>
        public LinkBase ActiveLink { get; internal set; }

        public PrintPreviewFormEx PreviewFormEx
        {
            get
            {
                if (_PreviewForm == null || _PreviewForm.IsDisposed)
                    _PreviewForm = new PrintPreviewFormEx(this);
                return _PreviewForm;
            }
        }

        public void Begin() { _UpdateCount++; }

        public void End()
        {
            if (_UpdateCount > 0 && --_UpdateCount == 0)
                OnDocumentChanged();
        }

        public IBrick CreateBrick(string typeName)
        {
            var type = typeof(Brick).Assembly.GetType(typeof(Brick).Namespace + "." + typeName, true);
            return (IBrick)Activator.CreateInstance(type);
        }

        public void ExportToPdf(string filePath) => DevExpress.Printing.Native.PdfExport.Write(this, filePath);

        /// <summary>Prints the pages on the default printer.</summary>
        public void Print() => Print(new PrinterSettings());

        public void Print(PrinterSettings printerSettings)
        {
            if (Pages.Count == 0)
                return;
            using (var doc = new PrintDocument { PrinterSettings = printerSettings, DocumentName = ExportOptions.Pdf.DocumentOptions.Title })
            {
                int index = 0;
                doc.QueryPageSettings += (s, e) => e.PageSettings.Landscape = Pages[index].Landscape;
                doc.PrintPage += (s, e) =>
                {
                    // Each page goes to the printer as a picture of it: Mono's printer graphics lose the text drawn in
                    // layout rectangles, and keep the first page's orientation (a page of the other one is turned).
                    using (var picture = DrawPage(index, 300f))
                    {
                        if (Pages[index].Landscape != e.PageBounds.Width > e.PageBounds.Height)
                            picture.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        e.Graphics.PageUnit = GraphicsUnit.Document;
                        // The printer's origin is its printable area; pages are laid out from the paper's edge.
                        e.Graphics.TranslateTransform(-e.PageSettings.HardMarginX * 3f, -e.PageSettings.HardMarginY * 3f);
                        e.Graphics.DrawImage(picture, new RectangleF(0, 0, picture.Width, picture.Height));
                    }
                    e.HasMorePages = ++index < Pages.Count;
                };
                doc.Print();
            }
        }

        /// <summary>The page drawn into a bitmap at the given resolution (dots per inch).</summary>
        public Bitmap DrawPage(int pageIndex, float dpi)
        {
            var page = Pages[pageIndex];
            var bitmap = new Bitmap(Math.Max(1, (int)(page.Size.Width * dpi / 300f)), Math.Max(1, (int)(page.Size.Height * dpi / 300f)));
            bitmap.SetResolution(dpi, dpi);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.PageUnit = GraphicsUnit.Document;
                page.Draw(new GdiBrickCanvas(g));
            }
            return bitmap;
        }

        /// <summary>A page setup made in the preview: stored here and in the active link, then the events tell the callers.</summary>
        public void ChangePageSettings(bool landscape, DXPaperKind paperKind, Margins margins)
        {
            bool pageChanged = landscape != PageSettings.Landscape || (SysPaperKind)paperKind != (SysPaperKind)PageSettings.PaperKind;
            bool marginsChanged = !margins.Equals(PageSettings.Margins);
            PageSettings.Assign(landscape, paperKind, margins);
            if (ActiveLink != null)
            {
                ActiveLink.Landscape = landscape;
                ActiveLink.PaperKind = paperKind;
                ActiveLink.Margins = (Margins)margins.Clone();
            }
            if (pageChanged)
                OnPageSettingsChanged();
            if (marginsChanged)
                AfterMarginsChange?.Invoke(this, new MarginsChangeEventArgs(PageSettings.Margins));
        }

        internal void OnPageSettingsChanged() => PageSettingsChanged?.Invoke(this, EventArgs.Empty);

        internal void OnDocumentChanged()
        {
            if (_UpdateCount == 0)
                DocumentChanged?.Invoke(this, EventArgs.Empty);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class PrintingSystem : PrintingSystemBase
    {
        public PrintingSystem() { }
        public PrintingSystem(IContainer container) : base(container) { }
    }
}
