// A stand-in for Excel (the host program is not to be had here), working through ClosedXML.
// A worksheet: its Cells and Range, and SaveAs, which writes the whole workbook.
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Worksheet
    {
        void SaveAs(string Filename, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, object AccessMode = null,
            object ConflictResolution = null, object AddToMru = null, object Local = null);
    }

    public class Worksheet : _Worksheet
    {
        private readonly Workbook workbook;

        internal Worksheet(Workbook workbook, IXLWorksheet sheet)
        {
            this.workbook = workbook;
            Cells = new Range(sheet, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber);
        }

        /// <summary>All cells of the sheet; Cells[row, column] counts from 1.</summary>
        public Range Cells { get; }

        /// <summary>Range[cell1, cell2] is the block from one cell to the other.</summary>
        public Range Range => Cells;

        /// <summary>Writes the workbook to Filename (as .xlsx). The other arguments are taken and not used.</summary>
        public void SaveAs(string Filename, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, object AccessMode = null,
            object ConflictResolution = null, object AddToMru = null, object Local = null)
        {
            workbook.Save(Filename);
        }
    }
}
