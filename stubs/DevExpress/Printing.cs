// Stands in for DevExpress.Xpf.Printing (not served): the SimpleLink the chart export calls,
// written from those calls. CreateDocument collects each detail area's data; an image export
// writes the collected bitmaps as PNG. PDF and XLS writers are not part of this stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace DevExpress.Xpf.Printing
{
    public delegate void CreateAreaEventHandler(object sender, CreateAreaEventArgs e);

    public class CreateAreaEventArgs : EventArgs
    {
        public object Data { get; set; }
    }

    public class SimpleLink
    {
        private readonly List<object> _details = new List<object>();

        public int DetailCount { get; set; }
        public DataTemplate DetailTemplate { get; set; }

        public event CreateAreaEventHandler CreateDetail;

        // Builds the detail areas at once; there are no pages to build in the background.
        public void CreateDocument(bool buildPagesInBackground)
        {
            _details.Clear();
            for (var i = 0; i < DetailCount; i++)
            {
                var e = new CreateAreaEventArgs();
                CreateDetail?.Invoke(this, e);
                _details.Add(e.Data);
            }
        }

        public void ExportToImage(string filePath)
        {
            var encoder = new PngBitmapEncoder();
            foreach (var bitmap in _details.OfType<BitmapSource>())
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = File.Create(filePath))
                encoder.Save(stream);
        }

        public void ExportToPdf(string filePath)
        {
            throw new NotSupportedException("PDF export is not part of the DevExpress stand-in.");
        }

        public void ExportToXls(string filePath)
        {
            throw new NotSupportedException("XLS export is not part of the DevExpress stand-in.");
        }
    }
}
