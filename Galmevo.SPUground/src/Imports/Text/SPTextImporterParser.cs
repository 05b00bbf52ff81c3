/*
 * Splits text lines into cells for import. A parser holds raw lines taken from an array or a
 * stream. Parse then applies a format: it puts the first HeaderLines lines in Header, splits each
 * later line with ParseLine into Rows, and tracks the widest row. The Cell and RemainingCells
 * methods read those rows by column index or by field type. The field-type versions use the format
 * stored by Parse, so Parse must run first.
 */
using System;
using System.Collections;
using System.IO;

namespace Galmevo.SPUground.Imports.Text
{
    public class SPTextImporterParser
    {
        private ArrayList _Lines;

        /// <summary>
        /// Keeps every line, blank ones included, unlike the stream constructor.
        /// </summary>
        public SPTextImporterParser(string[] lines)
        {
            this._Lines = new ArrayList();
            foreach (string line in lines)
                this._Lines.Add(line);
        }

        /// <summary>
        /// Lines that are empty or only whitespace are dropped here, so they count as neither
        /// header nor data lines in Parse.
        /// </summary>
        public SPTextImporterParser(Stream src)
        {
            StreamReader rdr = new StreamReader(src);
            this._Lines = new ArrayList();
            while (!rdr.EndOfStream)
            {
                string line = rdr.ReadLine();
                if (line.Trim() != "")
                    this._Lines.Add(line);
            }
        }

        public void Parse(SPTextImporterFormat format)
        {
            int i = 0;

            // With an empty delimiter nothing is parsed, and Header, Rows, Format and MaxColumns
            // keep their earlier values, which are null or zero on a new parser.
            if (format.Delimiter == "")
                return;

            this.Format = format;
            // With fewer lines than HeaderLines, the trailing header entries stay null and Rows
            // stays empty.
            this.Header = new string[format.HeaderLines];
            this.Rows = new ArrayList();
            this.MaxColumns = 0;

            foreach (string line in this._Lines)
            {
                if (i < format.HeaderLines)
                    this.Header[i] = line;
                else
                {
                    string[] dataRow = this.ParseLine(line, format);
                    // Rows can differ in length, and MaxColumns holds the longest; for example,
                    // rows of 3 and 5 cells give 5.
                    if (dataRow.Length > this.MaxColumns)
                        this.MaxColumns = dataRow.Length;
                    this.Rows.Add(dataRow);                    
                }
                i++;
            }
        }

        public string[] Header { get; private set; }
        public ArrayList Rows { get; private set; }
        public int MaxColumns { get; private set; }
        public int MaxRows { get { return this.Rows.Count; } } 
        public SPTextImporterFormat Format { get; private set; }

        /// <summary>
        /// Returns null for a column past the row's end, because short rows are not padded.
        /// </summary>
        public string Cell(int irow, int icol)
        {
            string[] row = ((string[])this.Rows[irow]);
            if (icol < row.Length)
                return row[icol];
            else
                return null;
        }

        public string Cell(int irow, SPTextImporterFieldType field)
        {
            string[] row = ((string[])this.Rows[irow]);

            // Format is set only by Parse; calling this before Parse throws on the null Format.
            int fieldIdx = this.Format.FindField(field);
            if (fieldIdx == -1 || fieldIdx >= row.Length)
                return null;
            else
                return row[fieldIdx];
        }

        public string Cell(string[] dataRow, SPTextImporterFieldType field)
        {
            int fieldIdx = this.Format.FindField(field);
            if (fieldIdx == -1 || fieldIdx >= dataRow.Length)
                return null;
            else
                return dataRow[fieldIdx];
        }

        /// <summary>
        /// Returns the cells from the field's column to the end of the row. Example: a field at
        /// index 2 in a row of 5 cells gives cells 2, 3 and 4.
        /// </summary>
        public string[] RemainingCells(string[] dataRow, SPTextImporterFieldType field)
        {
            int fieldIdx = this.Format.FindField(field);
            if (fieldIdx == -1 || fieldIdx >= dataRow.Length)
                return null;

            string[] values = new string[dataRow.Length - fieldIdx];
            for (int i = fieldIdx; i < dataRow.Length; i++)
                values[i - fieldIdx] = dataRow[i];

            return values;
        }

        /// <summary>
        /// Splits one line on the format delimiter. A cell that starts with a quote runs to the
        /// next quote that is followed by the delimiter, and doubled quotes inside it become one
        /// quote. A trailing delimiter adds no empty last cell, because the loop stops once cCur
        /// reaches the line end. An empty line gives an empty array.
        /// </summary>
        public string[] ParseLine(string line, SPTextImporterFormat format)
        {
            // Special parsing for space delimiter where double spaces should be treated as a single space
            if (format.Delimiter == " " && line.Length > 0)
            {
                string temp = "";
                int i = 0;
                // Drops each space that is followed by another, so runs shrink to one: "a  b"
                // becomes "a b". A leading run still leaves one space, which then yields an empty
                // first cell.
                for (; i < line.Length - 1; i++)
                {
                    if (line[i] != ' ' || line[i + 1] != ' ')
                        temp += line[i];
                }

                // The loop stops one character short, so the last character is added here.
                temp += line[i];

                line = temp;
            }

            ArrayList line_array = new ArrayList();
            int cCur = 0;
            while (cCur != -1 && cCur < line.Length)
            {
                if (line[cCur] == '"')
                {
                    // Example with delimiter ",": in the line "a,b",c the closing quote and comma
                    // are found at 4, the cell becomes a,b and cCur moves to 6, the start of c.
                    int end = line.IndexOf("\"" + format.Delimiter, cCur + 1);
                    if (end == -1)
                    {
                        // When no closing quote is followed by a delimiter, the rest of the line
                        // is the cell, minus a final quote if the line ends in one.
                        if (line.LastIndexOf("\"") == line.Length - 1)
                        {
                            line_array.Add(line.Substring(cCur + 1, (line.Length - (cCur + 1)) - 1).Replace("\"\"", "\""));
                            break;
                        }
                        line_array.Add(line.Substring(cCur + 1).Replace("\"\"", "\""));
                        break;
                    }
                    else
                    {
                        line_array.Add(line.Substring(cCur + 1, (end - cCur) - 1).Replace("\"\"", "\""));
                        cCur = end + 1 + format.Delimiter.Length;
                    }
                }
                else
                {
                    int end = line.IndexOf(format.Delimiter, cCur);
                    if (end == -1)
                    {
                        line_array.Add(line.Substring(cCur));
                        break;
                    }
                    else
                    {
                        line_array.Add(line.Substring(cCur, end - cCur));
                        // Steps past the whole delimiter, which may be longer than one character.
                        cCur = end + format.Delimiter.Length;
                    }
                }
            }

            return (string[])line_array.ToArray(typeof(string));
        }
    }
}
