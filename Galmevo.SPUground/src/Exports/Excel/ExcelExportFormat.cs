/*
 * Lists the formats an Excel export can write: comma-delimited text or two Excel formats.
 */
namespace Galmevo.SPUground.Exports.Excel
{
    public enum ExcelExportFormat
    {
        CommaDelimitedText,
        MicrosoftExcel,
        MicrosoftExcel2007
    }
}
