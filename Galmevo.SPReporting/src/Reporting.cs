using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Calnoza.Utils;
using Calnoza.WinForms;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using Galmevo.SPReporting.Classes;

namespace Galmevo.SPReporting
{
    /// <summary>
    /// Lays report templates out on the report data and previews or prints them through the
    /// printing system. Values named here (e.g. "NumHoles") can be shown by the templates too.
    /// </summary>
    /// <remarks>
    /// A template (.frx) is XML: a Report (Description, Landscape) holds Bands, printed one below
    /// the other. A band with a DataSource prints once for each row of that report data source (a
    /// nested band: of that list of its row, or of that source); one without prints once. Its
    /// Height and the Left, Top, Width and Height of its Text and Picture items are millimetres; a
    /// Text has Size, Bold, Align (Left, Center, Right) and Border (Bottom, Top, All, ...). In a
    /// text, [Field] is a value of the band's row (or of an outer band's row, or a value named
    /// here), [Source.Field] one of the first row of a source, and [Field:0.00] formats it; a
    /// Picture shows the image (or image bytes) its [..] names.
    /// </remarks>
    public class Reporting
    {
        public static Reporting Instance { get; } = new Reporting();

        private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();

        public object this[string name]
        {
            get { object value; return _Values.TryGetValue(name, out value) ? value : null; }
            set { _Values[name] = value; }
        }

        /// <summary>Shows the reports (given as Name.Culture), one after another, in one preview.</summary>
        public void PreviewReports(List<ReportDataCollection> data, List<string> reports)
        {
            using (PrintingSystem ps = CreateDocument(data, reports))
            using (Form preview = ps.PreviewFormEx)
                preview.ShowDialog();
        }

        /// <summary>Prints the reports (given as Name.Culture) on the printer the user chooses.</summary>
        public void PrintReports(List<ReportDataCollection> data, List<string> reports)
        {
            using (PrintingSystem ps = CreateDocument(data, reports))
            using (PrintDialog dlg = new PrintDialog { UseEXDialog = true, PrinterSettings = new PrinterSettings() })
                if (dlg.ShowDialog() == DialogResult.OK)
                    try { ps.Print(dlg.PrinterSettings); }
                    catch (Exception e) when (e is InvalidPrinterException || e is System.ComponentModel.Win32Exception) { MessageBoxEnh.Show(e.Message); }
        }

        /// <summary>The printer the electronic blast's reports go to, chosen by the first of them printed.</summary>
        private PrinterSettings _PrintSettings;

        /// <summary>The next electronic blast report printed asks for its printer again.</summary>
        public void ClearPrintSettings()
        {
            _PrintSettings = null;
        }

        /// <summary>Prints the electronic blast's field report: a row for each logger.</summary>
        public void PrintFieldReport(RPTHeader header, List<RPTEBSFieldReport> data, string reportName)
        {
            PrintEBSReport(EBSReportData(header, "RPTEBSFieldReport", data), reportName);
        }

        /// <summary>Shows the report of one logger: its header and a row for each detonator.</summary>
        public void ShowLoggerReport(RPTHeader header, RPTEBSLoggerHeader loggerHeader, List<RPTEBSLogger> data, string reportName)
        {
            List<ReportDataCollection> sources = EBSReportData(header, "RPTEBSLogger", data);
            sources.Add(new ReportDataCollection("RPTEBSLoggerHeader", new List<RPTEBSLoggerHeader> { loggerHeader }));
            PreviewReports(sources, new List<string> { reportName });
        }

        /// <summary>Prints the report of one logger (see ShowLoggerReport).</summary>
        public void PrintLoggerReport(RPTHeader header, RPTEBSLoggerHeader loggerHeader, List<RPTEBSLogger> data, string reportName)
        {
            List<ReportDataCollection> sources = EBSReportData(header, "RPTEBSLogger", data);
            sources.Add(new ReportDataCollection("RPTEBSLoggerHeader", new List<RPTEBSLoggerHeader> { loggerHeader }));
            PrintEBSReport(sources, reportName);
        }

        /// <summary>Prints the status the blaster reported.</summary>
        public void PrintStatusReport(RPTHeader header, List<RPTEBSBlasterStatus> data, string reportName)
        {
            PrintEBSReport(EBSReportData(header, "RPTEBSBlasterStatus", data), reportName);
        }

        private static List<ReportDataCollection> EBSReportData(RPTHeader header, string source, object rows)
        {
            return new List<ReportDataCollection>
            {
                new ReportDataCollection("RPTHeader", new List<RPTHeader> { header }),
                new ReportDataCollection(source, rows)
            };
        }

        private void PrintEBSReport(List<ReportDataCollection> data, string report)
        {
            if (_PrintSettings == null)
                using (PrintDialog dlg = new PrintDialog { UseEXDialog = true, PrinterSettings = new PrinterSettings() })
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return;
                    _PrintSettings = dlg.PrinterSettings;
                }
            using (PrintingSystem ps = CreateDocument(data, new List<string> { report }))
                try { ps.Print(_PrintSettings); }
                catch (Exception e) when (e is InvalidPrinterException || e is System.ComponentModel.Win32Exception) { MessageBoxEnh.Show(e.Message); }
        }

        /// <summary>The pages of all the reports, each laid out with its own orientation.</summary>
        private PrintingSystem CreateDocument(List<ReportDataCollection> data, List<string> reports)
        {
            PrintingSystem ps = new PrintingSystem();
            ReportCache cache = new ReportCache("");
            foreach (string name in reports)
            {
                int index = cache.IndexOfItem(name);
                if (index < 0)
                    throw new FileNotFoundException("No report template " + name, name + ".frx");
                XElement template = XDocument.Load(cache.Reports[index].FileName).Root;
                PrintableComponentLink link = new PrintableComponentLink(new PrintingSystem())
                {
                    Component = new ReportPrintable(this, template, data),
                    Landscape = (bool?)template.Attribute("Landscape") ?? false,
                    Margins = new Margins(40, 40, 40, 40)
                };
                link.CreateDocument();
                if (ps.Pages.Count == 0) // The document is named after its first report
                    ps.ExportOptions.PrintPreview.DefaultFileName = ps.ExportOptions.Pdf.DocumentOptions.Title = cache.Reports[index].Description;
                ps.Pages.AddRange(link.PrintingSystem.Pages);
            }
            return ps;
        }

        /// <summary>Draws a template's bands on its data into the detail area of a link.</summary>
        private class ReportPrintable : IBasePrintable
        {
            private static readonly Regex Field = new Regex(@"\[([^\[\]:]+)(?::([^\[\]]*))?\]");
            private readonly Reporting _Owner;
            private readonly XElement _Template;
            private readonly List<ReportDataCollection> _Data;
            // The bands being printed, innermost last, with their sources and current rows
            private readonly List<KeyValuePair<string, object>> _Rows = new List<KeyValuePair<string, object>>();
            private float _Y;

            public ReportPrintable(Reporting owner, XElement template, List<ReportDataCollection> data)
            {
                _Owner = owner;
                _Template = template;
                _Data = data;
            }

            public bool CreatesIntersectedBricks => false;
            public void Initialize(PrintingSystemBase ps, LinkBase link) { }
            public void Finalize(PrintingSystemBase ps, LinkBase link) { }

            public void CreateArea(string areaName, BrickGraphics graph)
            {
                if (areaName != "Detail")
                    return;
                graph.PageUnit = DXGraphicsUnit.Millimeter;
                _Y = 0;
                foreach (XElement band in _Template.Elements("Band"))
                    PrintBand(band, graph);
            }

            private void PrintBand(XElement band, BrickGraphics graph)
            {
                string source = (string)band.Attribute("DataSource");
                IEnumerable rows = source == null ? new object[] { null } : Rows(source);
                foreach (object row in rows)
                {
                    _Rows.Add(new KeyValuePair<string, object>(source, row));
                    float height = Number(band, "Height", 5);
                    foreach (XElement item in band.Elements())
                        if (item.Name == "Text")
                            PrintText(item, graph, height);
                        else if (item.Name == "Picture")
                            PrintPicture(item, graph, height);
                    _Y += height;
                    foreach (XElement inner in band.Elements("Band"))
                        PrintBand(inner, graph);
                    _Rows.RemoveAt(_Rows.Count - 1);
                }
            }

            // A nested band's list of its row, else the data source of that name
            private IEnumerable Rows(string source)
            {
                object row = _Rows.Count > 0 ? _Rows[_Rows.Count - 1].Value : null;
                IEnumerable list = row?.GetType().GetProperty(source)?.GetValue(row, null) as IEnumerable;
                if (list != null && !(list is string))
                    return list;
                return _Data.FirstOrDefault(d => d.Name == source)?.Data as IEnumerable ?? new object[0];
            }

            private void PrintText(XElement item, BrickGraphics graph, float bandHeight)
            {
                string text = Field.Replace(item.Value, m => Format(Value(m.Groups[1].Value), m.Groups[2].Success ? m.Groups[2].Value : null));
                string align = (string)item.Attribute("Align");
                TextBrick brick = new TextBrick
                {
                    Text = text.Trim(),
                    Font = new Font("Arial", Number(item, "Size", 9), (bool?)item.Attribute("Bold") == true ? FontStyle.Bold : FontStyle.Regular),
                    HorzAlignment = align == "Right" ? BrickAlignment.Far : align == "Center" ? BrickAlignment.Center : BrickAlignment.Near,
                    VertAlignment = BrickAlignment.Center,
                    Sides = (BorderSide)Enum.Parse(typeof(BorderSide), (string)item.Attribute("Border") ?? "None")
                };
                graph.DrawBrick(brick, Bounds(item, bandHeight));
            }

            private void PrintPicture(XElement item, BrickGraphics graph, float bandHeight)
            {
                Match m = Field.Match(item.Value);
                object value = m.Success ? Value(m.Groups[1].Value) : null;
                byte[] bytes = value as byte[];
                Image image = bytes != null ? Image.FromStream(new MemoryStream(bytes)) : value as Image;
                if (image != null)
                    graph.DrawBrick(new ImageBrick { Image = image }, Bounds(item, bandHeight));
            }

            private RectangleF Bounds(XElement item, float bandHeight)
            {
                float top = Number(item, "Top", 0);
                return new RectangleF(Number(item, "Left", 0), _Y + top, Number(item, "Width", 30), Number(item, "Height", bandHeight - top));
            }

            // [Source.Field] reads the current row of that band, else the first row of that source;
            // [Field] the innermost row that has it, else a value named in Reporting
            private object Value(string name)
            {
                int dot = name.IndexOf('.');
                if (dot > 0)
                {
                    string source = name.Substring(0, dot);
                    int band = _Rows.FindLastIndex(r => r.Key == source);
                    object row = band >= 0 ? _Rows[band].Value : Rows(source).Cast<object>().FirstOrDefault();
                    return Property(row, name.Substring(dot + 1));
                }
                for (int i = _Rows.Count - 1; i >= 0; i--)
                    if (_Rows[i].Value?.GetType().GetProperty(name) != null)
                        return Property(_Rows[i].Value, name);
                return _Owner[name];
            }

            private static object Property(object row, string name)
            {
                return row?.GetType().GetProperty(name)?.GetValue(row, null);
            }

            private static string Format(object value, string format)
            {
                IFormattable formattable = value as IFormattable;
                return formattable != null ? formattable.ToString(format, CultureInfo.CurrentCulture) : value?.ToString() ?? "";
            }

            private static float Number(XElement item, string name, float defaultValue)
            {
                string value = (string)item.Attribute(name);
                return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
