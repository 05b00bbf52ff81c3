/*
 * Writes a blast's material consumption and hole counts to a spreadsheet or CSV file through the
 * GemBox.Spreadsheet library. ExportQuantities is the only public entry point. For CSV it writes
 * the text the blast produces itself. For the Excel formats it builds a workbook with a "Project"
 * sheet of totals across the selected rings, one sheet per ring, and a "HoleCount" sheet.
 * ExportQuantitiesList lays out each consumption sheet: it sorts the items once and hands them to
 * three fill methods, which place their tables side by side on the same start row and share a
 * column cursor passed by reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using GemBox.Spreadsheet;

using Galmevo.CommonDesign;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using QuateLio;

namespace Galmevo.SPUground.Exports.Excel
{
    public static class ExcelExport
    {
        /// <summary>
        /// Sets Excel auto license
        /// </summary>
        private static void SetLicense()
        {
            // GemBox needs the license set before any ExcelFile is created, which is why
            // ExportQuantities calls this first in its workbook branch.
            SpreadsheetInfo.SetLicense("YOUR-GEMBOX-LICENSE-KEY");
        }

        /// <summary>
        /// Gets the save options for the export format
        /// </summary>
        /// <param name="exportFormat">Format of export</param>
        /// <returns></returns>
        private static GemBox.Spreadsheet.SaveOptions GetSaveOptions(ExcelExportFormat exportFormat)
        {
            // Each listed format maps to a GemBox default save option, and formats without a case
            // here yield null.
            switch (exportFormat)
            {
                case ExcelExportFormat.CommaDelimitedText:
                    return GemBox.Spreadsheet.SaveOptions.CsvDefault;
                case ExcelExportFormat.MicrosoftExcel:
                    return GemBox.Spreadsheet.SaveOptions.XlsDefault;
                case ExcelExportFormat.MicrosoftExcel2007:
                    return GemBox.Spreadsheet.SaveOptions.XlsxDefault;
                default:
                    return null;
            }
        }

        /// <summary>
        /// GetExtension
        /// </summary>
        /// <param name="exportFormat"></param>
        /// <returns></returns>
        private static string GetExtension(ExcelExportFormat exportFormat)
        {
            // Unlike GetSaveOptions, this falls back to ".csv" for any format other than the two
            // Excel ones, so the CSV format and unlisted values share an extension.
            switch (exportFormat)
            {
                case ExcelExportFormat.MicrosoftExcel: return ".xls";
                case ExcelExportFormat.MicrosoftExcel2007: return ".xlsx";
                default: return ".csv";
            }
        }

        /// <summary>
        /// Exports quantities to a file
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="blast"></param>
        /// <param name="itemSelection"></param>
        public static void ExportQuantities(string filename, SPUGBlast blast, ItemSelection itemSelection, ExcelExportFormat format)
        {
            // The CSV branch does not touch GemBox: the blast formats its own quantity list for
            // the given selection, and that text is written as UTF-8.
            if (format == ExcelExportFormat.CommaDelimitedText)
            {
                // Path.ChangeExtension replaces whatever extension the caller gave, so
                // "report.txt" with the CSV format is written as "report.csv".
                File.WriteAllText(Path.ChangeExtension(filename, GetExtension(format)), blast.ExportQuantitiesList(itemSelection), Encoding.UTF8);
            }
            else
            {
                SetLicense();

                ExcelFile excelFile = new ExcelFile();
                ExcelWorksheet blastSheet = excelFile.Worksheets.Add("Project");

                // A single RMConsumption accumulates every selected ring, so the Project sheet
                // shows totals across the whole selection rather than per ring.
                RMConsumption consumption = new RMConsumption();
                foreach (SPUGBasePlane ring in blast.GetOrderedRingList(itemSelection.FromItemSelection()))
                {
                    ring.UpdateConsumption(consumption);
                }
                ExportQuantitiesList(consumption, blastSheet);

                foreach (SPUGBasePlane ring in blast.GetOrderedRingList(itemSelection.FromItemSelection()))
                {
                    // A fresh RMConsumption per ring limits each ring sheet to that ring's own
                    // items; reusing the Project totals object would carry earlier rings'
                    // quantities forward.
                    consumption = new RMConsumption();
                    ring.UpdateConsumption(consumption);
                    // Each ring sheet is named by the ring's ID and gets a header line from the
                    // ring-quantities resource format, which pushes its tables down one row.
                    ExportQuantitiesList(consumption, excelFile.Worksheets.Add(ring.ID), String.Format(Properties.strResources.stQuantitiesForRing, ring.ID));
                }

                // The hole-count sheet is added after the ring sheets, so it is the last sheet in
                // the workbook.
                GetQuantitiesHoleCount(blast, excelFile.Worksheets.Add("HoleCount"), itemSelection);
                // The path gets the same extension swap as the CSV branch; for example, "blast"
                // with MicrosoftExcel2007 is saved as "blast.xlsx".
                excelFile.Save(Path.ChangeExtension(filename, GetExtension(format)), GetSaveOptions(format));
            }
        }

        /// <summary>
        /// Copies quantity list to excel sheet
        /// </summary>
        /// <param name="consumption"></param>
        /// <param name="sheet"></param>
        private static void ExportQuantitiesList(RMConsumption consumption, ExcelWorksheet sheet, string header = null)
        {
            // row is the start row shared by all three tables, and col is the running left edge
            // that each fill method advances through ref.
            int row = 0, col = 0;
            if (header != null)
            {
                sheet.Cells[row, 0].Value = header;
                row++;
            }

            // The values of the Consumption collection are copied into a list so they can be
            // sorted once; each fill method then scans this same ordered list and picks out its
            // own types.
            List<ConsumptionItem> lstItems = new List<ConsumptionItem>(consumption.Consumption.Select(x => x.Value));
            lstItems.Sort(ConsumptionItem.Compare);

            // The three tables sit side by side: starting from column 0, initiating systems take
            // columns 0–9, explosives 10–17 and drills 18–24, because each method adds its width
            // to col. Since row is passed by value, every table starts on the same row.
            FillInitiatingSystems(sheet, lstItems, row, ref col);
            FillExplosives(sheet, lstItems, row, ref col);
            FillDrills(sheet, lstItems, row, ref col);

            // Auto fit all columns
            for (int i = 0; i < 20; i++)
            {
                sheet.Columns[i].AutoFit();
            }
        }

        /// <summary>
        /// GetHoles
        /// </summary>
        /// <param name="blast"></param>
        /// <param name="itemSelection"></param>
        /// <returns></returns>
        private static IEnumerable<SPUGHole> GetHoles(SPUGBlast blast, ItemSelection itemSelection)
        {
            // Selected is the only case that gathers holes through the ordered rings; All, Loaded
            // and any unlisted value use the blast's ordered hole list directly.
            switch (itemSelection)
            {
                case ItemSelection.All:
                case ItemSelection.Loaded:
                default:
                    return blast.GetOrderedHoleList(itemSelection.FromItemSelection());
                case ItemSelection.Selected:
                    return blast.GetOrderedRingList(itemSelection.FromItemSelection())
                        .SelectMany(x => x.Holes);
            }
        }

        /// <summary>
        /// Writes a hole count summary in excel sheet
        /// </summary>
        /// <param name="blast"></param>
        /// <param name="sheet"></param>
        private static void GetQuantitiesHoleCount(SPUGBlast blast, ExcelWorksheet sheet, ItemSelection itemSelection)
        {
            // The cast passes the hole sequence as BaseNode items; the returned counts are then
            // read by CountHoleTypes key below.
            var holeCount = blast.CountHoles((IEnumerable<BaseNode>)GetHoles(blast, itemSelection));
            // The layout is a heading in row 0, then a label in column 0 and its count in column 1
            // for each of rows 1 to 8.
            sheet.Cells[0, 0].Value = Properties.strResources.stQuantHoleSummary;
            sheet.Cells[1, 0].Value = Properties.strResources.stQuantNumHolesSum;
            sheet.Cells[1, 1].Value = holeCount[CountHoleTypes.HolesCount];
            sheet.Cells[2, 0].Value = Properties.strResources.stQuantNumBlastHoleSum;
            sheet.Cells[2, 1].Value = holeCount[CountHoleTypes.BlastCount];
            sheet.Cells[3, 0].Value = Properties.strResources.stQuantNumIkon;
            sheet.Cells[3, 1].Value = holeCount[CountHoleTypes.MissedCount];
            sheet.Cells[4, 0].Value = Properties.strResources.stQuantNumDummyHoles;
            sheet.Cells[4, 1].Value = holeCount[CountHoleTypes.DummyCount];
            sheet.Cells[5, 0].Value = Properties.strResources.stQuantNumNotFiring;
            sheet.Cells[5, 1].Value = holeCount[CountHoleTypes.NotFiringCount];
            sheet.Cells[6, 0].Value = Properties.strResources.stQuantNumNotConnected;
            sheet.Cells[6, 1].Value = holeCount[CountHoleTypes.NotConnectedCount];
            sheet.Cells[7, 0].Value = Properties.strResources.stQuantNumNoLeadin;
            sheet.Cells[7, 1].Value = holeCount[CountHoleTypes.NoLeadinCount];
            sheet.Cells[8, 0].Value = Properties.strResources.stQuantNumNoLogger;
            sheet.Cells[8, 1].Value = holeCount[CountHoleTypes.NoLoggerCount];

            // Auto fit all columns
            for (int i = 0; i < 2; i++)
            {
                sheet.Columns[i].AutoFit();
            }
        }

        /// <summary>
        /// Writes the initiating systems consumption in an excel worksheet
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="items"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        private static void FillInitiatingSystems(ExcelWorksheet sheet, List<ConsumptionItem> items, int row, ref int col)
        {
            // Only KElectric and KNonElectric items count toward the heading total, matching the
            // two branches the loop below writes.
            int itemCount = items.Count(item => item.Type == RMConsumptionType.KElectric || item.Type == RMConsumptionType.KNonElectric);

            // The table has a heading row with the item count, a column-title row, then one row
            // per item; row is a local copy, so advancing it here does not reach the other tables.
            sheet.Cells[row, col].Value = Properties.strResources.stQuantInitSysHeading;
            sheet.Cells[row, col + 1].Value = Properties.strResources.stQuantNumItems;
            sheet.Cells[row, col + 2].Value = itemCount;
            row++;
            sheet.Cells[row, col].Value = Properties.strResources.stQuantItem;
            sheet.Cells[row, col + 1].Value = Properties.strResources.stQuantType;
            sheet.Cells[row, col + 2].Value = Properties.strResources.stQuantProduct;
            sheet.Cells[row, col + 3].Value = Properties.strResources.stQuantDelay;
            sheet.Cells[row, col + 4].Value = Properties.strResources.stQuantDelayUnit;
            sheet.Cells[row, col + 5].Value = Properties.strResources.stQuantLength;
            sheet.Cells[row, col + 6].Value = Properties.strResources.stQuantLengthUnit;
            sheet.Cells[row, col + 7].Value = Properties.strResources.stQuantError;
            sheet.Cells[row, col + 8].Value = Properties.strResources.stQuantAmount;
            sheet.Cells[row, col + 9].Value = Properties.strResources.stQuantUnit;

            row++;
            // itemNumber numbers rows within this table only, starting at 1 and rising only when a
            // row is written.
            int itemNumber = 1;
            foreach (ConsumptionItem item in items)
            {
                if (item.Type == RMConsumptionType.KElectric)
                {
                    ISResource i = item.Resource as ISResource;
                    // Tie types 1–4, 13 and 15 get the full row with name, delay and unit length;
                    // any other electric tie type gets the shorter pack-name row below.
                    if (i.TieType == 1 || i.TieType == 2 || i.TieType == 3 || i.TieType == 4 || i.TieType == 13 || i.TieType == 15)
                    {
                        sheet.Cells[row, col].Value = itemNumber;
                        sheet.Cells[row, col + 1].Value = item.Type.ToString();
                        sheet.Cells[row, col + 2].Value = i.Name;
                        // For tie types 13 and 15 the delay cell holds a text label instead of a
                        // delay number.
                        if (i.TieType == 13)
                            sheet.Cells[row, col + 3].Value = Properties.strResources.stQuantElectronic;
                        else if (i.TieType == 15)
                            sheet.Cells[row, col + 3].Value = Properties.strResources.stQuantWireless;
                        else
                            sheet.Cells[row, col + 3].Value = i.DelayNum;
                        sheet.Cells[row, col + 4].Value = "ms";
                        sheet.Cells[row, col + 5].Value = UnitsMgr.Convert(i.UnitLength, UnitType.Length);
                        sheet.Cells[row, col + 6].Value = UnitsMgr.UnitStr(UnitType.Length);
                        // The error column shows "+" when the item's Error flag is set and stays
                        // blank otherwise.
                        sheet.Cells[row, col + 7].Value = item.Error ? "+" : "";
                        // Electric items are counted in whole pieces, so the quantity is rounded;
                        // for example, 11.6 becomes 12.
                        sheet.Cells[row, col + 8].Value = Math.Round(item.Quantity);
                        sheet.Cells[row, col + 9].Value = Properties.strResources.stQuantItems;

                        row++;
                    }
                    else
                    {
                        // This shorter row fills only item, type, pack name, the Nom1 value in the
                        // delay column, and the amount; the length, unit and error columns stay
                        // empty.
                        sheet.Cells[row, col].Value = itemNumber;
                        sheet.Cells[row, col + 1].Value = item.Type.ToString();
                        sheet.Cells[row, col + 2].Value = i.PackName;
                        sheet.Cells[row, col + 3].Value = i.Nom1;
                        sheet.Cells[row, col + 4].Value = "ms";

                        sheet.Cells[row, col + 8].Value = Math.Round(item.Quantity);
                        sheet.Cells[row, col + 9].Value = Properties.strResources.stQuantItems;

                        row++;
                    }
                    itemNumber++;
                }
                else if (item.Type == RMConsumptionType.KNonElectric)
                {
                    ISResource i = item.Resource as ISResource;
                    sheet.Cells[row, col].Value = itemNumber;
                    sheet.Cells[row, col + 1].Value = item.Type.ToString();
                    sheet.Cells[row, col + 2].Value = i.PackName;
                    sheet.Cells[row, col + 3].Value = Properties.strResources.stQuantNoDelay;

                    // A non-electric quantity is treated as a length and converted to the current
                    // length unit instead of being rounded to pieces.
                    sheet.Cells[row, col + 8].Value = UnitsMgr.Convert(item.Quantity, UnitType.Length);
                    sheet.Cells[row, col + 9].Value = UnitsMgr.UnitStr(UnitType.Length);

                    row++;
                    itemNumber++;
                }
            }

            // Moves the shared column cursor past this table's ten columns, so the explosives
            // table starts at column 10 when this one started at 0.
            col += 10;
        }

        /// <summary>
        /// Writes the explosives consumption in an excel worksheet
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="items"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        private static void FillExplosives(ExcelWorksheet sheet, List<ConsumptionItem> items, int row, ref int col)
        {
            // The heading count covers the four explosive types but leaves out any item whose
            // resource ID equals ExplResource.RID_AIR.
            int itemCount = items.Where(item => item.Type == RMConsumptionType.Primer || item.Type == RMConsumptionType.Bulk || item.Type == RMConsumptionType.Decking || item.Type == RMConsumptionType.BottomCharge).Where(item => !item.Resource.GetRID().Equals(ExplResource.RID_AIR)).Count();
            
            sheet.Cells[row, col].Value = Properties.strResources.stQuantExplosivesHeading;
            sheet.Cells[row, col + 1].Value = Properties.strResources.stQuantNumItems;
            sheet.Cells[row, col + 2].Value = itemCount;
            row++;
            sheet.Cells[row, col].Value = Properties.strResources.stQuantItem;
            sheet.Cells[row, col + 1].Value = Properties.strResources.stQuantType;
            sheet.Cells[row, col + 2].Value = Properties.strResources.stQuantProduct;
            sheet.Cells[row, col + 3].Value = Properties.strResources.stQuantSubtype;
            sheet.Cells[row, col + 4].Value = Properties.strResources.stQuantDensity;
            sheet.Cells[row, col + 5].Value = Properties.strResources.stQuantDensityUnit;
            sheet.Cells[row, col + 6].Value = Properties.strResources.stQuantAmount;
            sheet.Cells[row, col + 7].Value = Properties.strResources.stQuantUnits;

            row++;
            int itemNumber = 1;
            foreach (ConsumptionItem item in items)
            {
                // Each explosive type reports its amount differently: primers as rounded pieces,
                // bulk as mass, decking as length, and bottom charges in the cylinder unit type.
                if (item.Type == RMConsumptionType.Primer)
                {
                    ExplResource e = item.Resource as ExplResource;
                    sheet.Cells[row, col].Value = itemNumber;
                    sheet.Cells[row, col + 1].Value = item.Type.ToString();
                    // Primers are the only type that fills the subtype column (col + 3), placing
                    // the pack name there and the resource name in the product column.
                    sheet.Cells[row, col + 2].Value = item.Resource.Name;
                    sheet.Cells[row, col + 3].Value = e.PackName;
                    sheet.Cells[row, col + 4].Value = e.Density;
                    sheet.Cells[row, col + 5].Value = "g/cc";
                    sheet.Cells[row, col + 6].Value = Math.Round(item.Quantity);
                    sheet.Cells[row, col + 7].Value = Properties.strResources.stQuantItems;
                    row++;
                    itemNumber++;
                }
                else if (item.Type == RMConsumptionType.Bulk)
                {
                    ExplResource e = item.Resource as ExplResource;
                    sheet.Cells[row, col].Value = itemNumber;
                    sheet.Cells[row, col + 1].Value = item.Type.ToString();
                    sheet.Cells[row, col + 2].Value = e.PackName;
                    sheet.Cells[row, col + 4].Value = e.Density;
                    sheet.Cells[row, col + 5].Value = "g/cc";
                    sheet.Cells[row, col + 6].Value = UnitsMgr.Convert(item.Quantity, UnitType.Mass);
                    sheet.Cells[row, col + 7].Value = UnitsMgr.UnitStr(UnitType.Mass);
                    row++;
                    itemNumber++;
                }
                else if (item.Type == RMConsumptionType.Decking)
                {
                    ExplResource e = item.Resource as ExplResource;
                    sheet.Cells[row, col].Value = itemNumber;
                    sheet.Cells[row, col + 1].Value = item.Type.ToString();
                    sheet.Cells[row, col + 2].Value = e.PackName;
                    sheet.Cells[row, col + 4].Value = e.Density;
                    sheet.Cells[row, col + 5].Value = "g/cc";
                    sheet.Cells[row, col + 6].Value = UnitsMgr.Convert(item.Quantity, UnitType.Length);
                    sheet.Cells[row, col + 7].Value = UnitsMgr.UnitStr(UnitType.Length);
                    row++;
                    itemNumber++;
                }
                else if (item.Type == RMConsumptionType.BottomCharge)
                {
                    ExplResource e = item.Resource as ExplResource;
                    // A bottom charge whose resource ID is the air ID gets no row and does not
                    // advance itemNumber.
                    if (!e.GetRID().Equals(ExplResource.RID_AIR))
                    {
                        sheet.Cells[row, col].Value = itemNumber;
                        sheet.Cells[row, col + 1].Value = item.Type.ToString();
                        sheet.Cells[row, col + 2].Value = e.PackName;
                        sheet.Cells[row, col + 4].Value = e.Density;
                        sheet.Cells[row, col + 5].Value = "g/cc";
                        sheet.Cells[row, col + 6].Value = UnitsMgr.Convert(item.Quantity, UnitType.Cylinder);
                        sheet.Cells[row, col + 7].Value = UnitsMgr.UnitStr(UnitType.Cylinder);
                        row++;
                        itemNumber++;
                    }
                }
            }

            // The table is eight columns wide, so after the initiating-systems table col goes from
            // 10 to 18.
            col += 8;
        }

        /// <summary>
        /// Writes the drills consumption in an excel worksheet
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="items"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        private static void FillDrills(ExcelWorksheet sheet, List<ConsumptionItem> items, int row, ref int col)
        {
            // Drills are the only items this table lists, and the heading count uses the same type
            // test as the loop, so the count matches the rows written.
            int itemCount = items.Count(item => item.Type == RMConsumptionType.Drill);

            sheet.Cells[row, col].Value = Properties.strResources.stQuantDrillingHeading;
            sheet.Cells[row, col + 1].Value = Properties.strResources.stQuantNumItems;
            sheet.Cells[row, col + 2].Value = itemCount;
            row++;
            sheet.Cells[row, col].Value = Properties.strResources.stQuantItem;
            sheet.Cells[row, col + 1].Value = Properties.strResources.stQuantType;
            sheet.Cells[row, col + 2].Value = Properties.strResources.stQuantProduct;
            sheet.Cells[row, col + 3].Value = Properties.strResources.stQuantDiameter;
            sheet.Cells[row, col + 4].Value = Properties.strResources.stQuantDiameterUnits;
            sheet.Cells[row, col + 5].Value = Properties.strResources.stQuantAmount;
            sheet.Cells[row, col + 6].Value = Properties.strResources.stQuantUnits;

            row++;
            int itemNumber = 1;
            foreach (ConsumptionItem item in items)
            {
                if (item.Type == RMConsumptionType.Drill)
                {
                    DrillResource d = item.Resource as DrillResource;
                    sheet.Cells[row, col].Value = itemNumber;
                    sheet.Cells[row, col + 1].Value = item.Type.ToString();
                    sheet.Cells[row, col + 2].Value = d.Name;
                    // The diameter comes from the drill resource and is converted with the
                    // diameter unit type, while the amount column holds the drilled length.
                    sheet.Cells[row, col + 3].Value = UnitsMgr.Convert(d.Diameter, UnitType.Diameter);
                    sheet.Cells[row, col + 4].Value = UnitsMgr.UnitStr(UnitType.Diameter);
                    sheet.Cells[row, col + 5].Value = UnitsMgr.Convert(item.Quantity, UnitType.Length);
                    sheet.Cells[row, col + 6].Value = UnitsMgr.UnitStr(UnitType.Length);
                    row++;
                    itemNumber++;
                }
            }

            // The table is seven columns wide; no table follows, but for a sheet starting at
            // column 0, col ends at 25.
            col += 7;
        }
    }
}
