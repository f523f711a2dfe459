// Stands in for DevExpress.Xpf.Printing (not served): the SimpleLink the chart export calls,
// written from those calls. CreateDocument collects each detail area's data; an image export
// writes the collected bitmaps as PNG. The PDF export hands them to PDFsharp, one full page each,
// and the XLS export hands the first to NPOI as a picture at its own size on one sheet.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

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
            using (var document = new PdfDocument())
            {
                foreach (var bitmap in _details.OfType<BitmapSource>())
                {
                    var image = XImage.FromStream(new MemoryStream(Png(bitmap)));
                    var page = document.AddPage();
                    page.Width = XUnit.FromPoint(image.PointWidth);
                    page.Height = XUnit.FromPoint(image.PointHeight);
                    using (var graphics = XGraphics.FromPdfPage(page))
                        graphics.DrawImage(image, 0, 0, page.Width.Point, page.Height.Point);
                }
                document.Save(filePath);
            }
        }

        // The anchor is counted in the new sheet's default cells (1/1024 of a column, 1/256 of a row):
        // NPOI 2.7.2's Resize on an HSSF picture scales the anchor it was given, not the image.
        public void ExportToXls(string filePath)
        {
            var bitmap = _details.OfType<BitmapSource>().First();
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet();
            double colPx = sheet.GetColumnWidthInPixels(0), rowPx = sheet.DefaultRowHeightInPoints * 96 / 72;
            var anchor = new HSSFClientAnchor(0, 0, (int) (bitmap.PixelWidth % colPx * 1024 / colPx),
                (int) (bitmap.PixelHeight % rowPx * 256 / rowPx), 0, 0, (int) (bitmap.PixelWidth / colPx),
                (int) (bitmap.PixelHeight / rowPx));
            sheet.CreateDrawingPatriarch().CreatePicture(anchor, workbook.AddPicture(Png(bitmap), PictureType.PNG));
            using (var stream = File.Create(filePath))
                workbook.Write(stream);
        }

        private static byte[] Png(BitmapSource bitmap)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }
    }
}
