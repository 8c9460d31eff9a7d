// A stand-in for Excel (the host program is not to be had here), working through ClosedXML.
// Application opens workbooks from files; Quit closes those still open, unsaved.
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks();
        }

        public Workbooks Workbooks { get; }

        public void Quit()
        {
            foreach (Workbook workbook in Workbooks.OpenBooks.ToArray())
            {
                workbook.Close(false);
            }
        }
    }

    public class Workbooks
    {
        internal readonly List<Workbook> OpenBooks = new List<Workbook>();

        /// <summary>
        /// Loads the workbook at Filename, whatever its extension (a template may be named .xl),
        /// through a stream. The other arguments are taken and not used.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
            object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null,
            object Origin = null, object Delimiter = null, object Editable = null, object Notify = null,
            object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            // ClosedXML reads from the stream again when saving, so it is kept with the workbook.
            MemoryStream content = new MemoryStream();
            using (FileStream stream = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.CopyTo(content);
            }
            content.Position = 0;
            Workbook workbook = new Workbook(this, new XLWorkbook(content), content, Filename);
            OpenBooks.Add(workbook);
            return workbook;
        }
    }
}
