// Stand-in for the GemBox spreadsheet library: a workbook of named worksheets whose cells take
// values, saved through NPOI as an .xls or .xlsx workbook, or its first worksheet as CSV.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace GemBox.Spreadsheet
{
    public static class SpreadsheetInfo
    {
        /// <summary>This library needs no key; the call is accepted and changes nothing.</summary>
        public static void SetLicense(string serialKey)
        {
        }
    }

    public class SaveOptions
    {
        enum Format { Csv, Xls, Xlsx }

        readonly Format _Format;

        SaveOptions(Format format)
        {
            _Format = format;
        }

        public static SaveOptions CsvDefault => new SaveOptions(Format.Csv);
        public static SaveOptions XlsDefault => new SaveOptions(Format.Xls);
        public static SaveOptions XlsxDefault => new SaveOptions(Format.Xlsx);

        internal bool IsCsv => _Format == Format.Csv;

        internal IWorkbook CreateWorkbook() => _Format == Format.Xls ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
    }

    public class ExcelFile
    {
        public ExcelWorksheetCollection Worksheets { get; } = new ExcelWorksheetCollection();

        public void Save(string path, SaveOptions options)
        {
            if (options == null)
                throw new ArgumentNullException(nameof(options));
            if (options.IsCsv)
            {
                // Only the first worksheet is written as CSV, with an empty file when there is
                // none; GemBox writes the active worksheet, which is the first unless another one
                // has been made active.
                File.WriteAllText(path, Worksheets.Count == 0 ? string.Empty : Worksheets[0].ToCsv(), Encoding.UTF8);
                return;
            }
            IWorkbook workbook = options.CreateWorkbook();
            foreach (ExcelWorksheet worksheet in Worksheets)
                worksheet.CopyTo(workbook.CreateSheet(worksheet.Name));
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                workbook.Write(stream);
        }
    }

    public class ExcelWorksheetCollection : IEnumerable<ExcelWorksheet>
    {
        readonly List<ExcelWorksheet> _Sheets = new List<ExcelWorksheet>();

        public int Count => _Sheets.Count;

        public ExcelWorksheet this[int index] => _Sheets[index];

        public ExcelWorksheet Add(string name)
        {
            if (_Sheets.Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("A worksheet named '" + name + "' already exists.", nameof(name));
            var sheet = new ExcelWorksheet(name);
            _Sheets.Add(sheet);
            return sheet;
        }

        public IEnumerator<ExcelWorksheet> GetEnumerator() => _Sheets.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ExcelWorksheet
    {
        readonly SortedDictionary<int, SortedDictionary<int, ExcelCell>> _Rows = new SortedDictionary<int, SortedDictionary<int, ExcelCell>>();
        readonly SortedSet<int> _AutoFit = new SortedSet<int>();

        internal ExcelWorksheet(string name)
        {
            Name = name;
            Cells = new CellRange(this);
            Columns = new ExcelColumnCollection(this);
        }

        public string Name { get; }

        /// <summary>Cells by zero-based row and column.</summary>
        public CellRange Cells { get; }

        public ExcelColumnCollection Columns { get; }

        internal ExcelCell Cell(int row, int column)
        {
            if (!_Rows.TryGetValue(row, out var cells))
                _Rows.Add(row, cells = new SortedDictionary<int, ExcelCell>());
            if (!cells.TryGetValue(column, out var cell))
                cells.Add(column, cell = new ExcelCell());
            return cell;
        }

        internal void AutoFit(int column) => _AutoFit.Add(column);

        internal void CopyTo(ISheet sheet)
        {
            foreach (var row in _Rows)
            {
                IRow target = sheet.CreateRow(row.Key);
                foreach (var cell in row.Value)
                {
                    ICell c = target.CreateCell(cell.Key);
                    object value = cell.Value.Value;
                    switch (value)
                    {
                        case null:
                            break;
                        case string s:
                            c.SetCellValue(s);
                            break;
                        case bool b:
                            c.SetCellValue(b);
                            break;
                        case DateTime d:
                            c.SetCellValue(d);
                            break;
                        case IConvertible n when IsNumber(n):
                            c.SetCellValue(n.ToDouble(CultureInfo.InvariantCulture));
                            break;
                        default:
                            c.SetCellValue(value.ToString());
                            break;
                    }
                }
            }
            foreach (int column in _AutoFit)
                sheet.AutoSizeColumn(column);
        }

        /// <summary>Rows as comma-separated lines; a value holding a comma, quote or line break is quoted.</summary>
        internal string ToCsv()
        {
            var sb = new StringBuilder();
            int lastRow = _Rows.Count == 0 ? -1 : _Rows.Keys.Max();
            for (int r = 0; r <= lastRow; r++)
            {
                if (_Rows.TryGetValue(r, out var cells) && cells.Count > 0)
                {
                    int lastColumn = cells.Keys.Max();
                    for (int c = 0; c <= lastColumn; c++)
                    {
                        if (c > 0)
                            sb.Append(',');
                        if (cells.TryGetValue(c, out var cell) && cell.Value != null)
                        {
                            string text = Convert.ToString(cell.Value, CultureInfo.InvariantCulture);
                            if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                                text = "\"" + text.Replace("\"", "\"\"") + "\"";
                            sb.Append(text);
                        }
                    }
                }
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        static bool IsNumber(IConvertible value)
        {
            switch (value.GetTypeCode())
            {
                case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
            }
            return false;
        }
    }

    public class CellRange
    {
        readonly ExcelWorksheet _Sheet;

        internal CellRange(ExcelWorksheet sheet)
        {
            _Sheet = sheet;
        }

        public ExcelCell this[int row, int column] => _Sheet.Cell(row, column);
    }

    public class ExcelCell
    {
        public object Value { get; set; }
    }

    public class ExcelColumnCollection
    {
        readonly ExcelWorksheet _Sheet;

        internal ExcelColumnCollection(ExcelWorksheet sheet)
        {
            _Sheet = sheet;
        }

        public ExcelColumn this[int index] => new ExcelColumn(_Sheet, index);
    }

    public class ExcelColumn
    {
        readonly ExcelWorksheet _Sheet;
        readonly int _Index;

        internal ExcelColumn(ExcelWorksheet sheet, int index)
        {
            _Sheet = sheet;
            _Index = index;
        }

        /// <summary>Widens the column to its content when the workbook is saved.</summary>
        public void AutoFit() => _Sheet.AutoFit(_Index);
    }
}
