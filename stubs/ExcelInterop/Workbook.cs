// A stand-in for Excel (the host program is not to be had here), working through ClosedXML.
// A workbook, its sheets by name or position, and the Xl enums the callers name.
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Workbook
    {
        void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
    }

    public class Workbook : _Workbook
    {
        private readonly Workbooks owner;
        private readonly string path;
        private readonly Stream content;
        internal readonly XLWorkbook Book;

        internal Workbook(Workbooks owner, XLWorkbook book, Stream content, string path)
        {
            this.owner = owner;
            this.path = path;
            this.content = content;
            Book = book;
            Sheets = new Sheets(this);
        }

        public Sheets Sheets { get; }

        /// <summary>Writes the workbook back to its file first when SaveChanges is true.</summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                Save(path);
            }
            Book.Dispose();
            content.Dispose();
            owner.OpenBooks.Remove(this);
        }

        internal void Save(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            {
                Book.SaveAs(stream);
            }
        }
    }

    public class Sheets
    {
        private readonly Workbook workbook;

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        /// <summary>The sheet named Index, or at position Index (from 1), as an object.</summary>
        public object this[object Index]
        {
            get
            {
                IXLWorksheet sheet = Index is string
                    ? workbook.Book.Worksheet((string)Index)
                    : workbook.Book.Worksheet(System.Convert.ToInt32(Index));
                return new Worksheet(workbook, sheet);
            }
        }
    }

    public enum XlLineStyle
    {
        xlContinuous
    }

    public enum XlHAlign
    {
        xlHAlignCenter
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange
    }
}
