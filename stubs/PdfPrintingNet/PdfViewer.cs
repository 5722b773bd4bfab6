// Stand-in for PdfPrintingNet's PdfViewer (the package is not served here). A renderer is not rebuilt:
// it opens the document with PdfPig for its page count, and draws only the file name and the page count.
// SetLicenseInfo takes no key as valid, so the viewer stays unlicensed and says "evaluation" on its face.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using UglyToad.PdfPig;

namespace PdfViewerNet
{
    public class DocumentLoadedEventArgs : EventArgs
    {
        public DocumentLoadedEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }
    }

    public class ZoomEventArgs : EventArgs
    {
    }

    public class PdfViewer : Control
    {
        private float zoomValue = 100.0F;
        private string fileName;

        public event EventHandler<DocumentLoadedEventArgs> DocumentLoaded;
        public event EventHandler<ZoomEventArgs> ZoomChanged;

        public int NumberOfPages { get; private set; }
        public bool AutoPageSize { get; set; } = true;
        public bool ToolbarEmailVisible { get; set; } = true;
        public bool ToolbarPrintVisible { get; set; } = true;
        public bool ToolbarSaveVisible { get; set; } = true;
        public bool ToolbarRotateVisible { get; set; } = true;
        public bool ToolbarBookmarkVisible { get; set; } = true;
        public bool ToolbarDocumentInfoVisible { get; set; } = true;

        public float ZoomValue
        {
            get { return zoomValue; }
            set
            {
                zoomValue = value;
                ZoomChanged?.Invoke(this, new ZoomEventArgs());
            }
        }

        /// <summary>
        /// No key is valid here: the viewer stays an unlicensed copy.
        /// </summary>
        public void SetLicenseInfo(string licensee, string key)
        {
        }

        /// <summary>
        /// Opens the file with its password (an unreadable one throws) and takes its page count.
        /// </summary>
        public void OpenDocument(string path, string password, bool showFirstPage, bool fitToPage)
        {
            using (PdfDocument document = PdfDocument.Open(path, new ParsingOptions { Password = password }))
                NumberOfPages = document.NumberOfPages;
            fileName = path;
            Invalidate();
            DocumentLoaded?.Invoke(this, new DocumentLoadedEventArgs(path));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string face = "evaluation" + (fileName == null ? "" : "\n" + Path.GetFileName(fileName) + "\n" + NumberOfPages + " page(s)");
            e.Graphics.DrawString(face, Font, Brushes.Black, 10, 10);
        }
    }
}
