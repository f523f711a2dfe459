/*
 * Exports a snapshot of an SRChart through a DevExpress SimpleLink to Excel, PNG or PDF, then
 * opens the written file with its associated program. ExportChart builds a one-detail document,
 * and sl_CreateDetail supplies that detail by drawing the chart into a bitmap.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Printing;

namespace GARVILIX.Infrastructure.Controls.Chart
{
    public class SRChartExport
    {
        private readonly SRChart _gsChart;

        public SRChartExport(SRChart gsChart)
        {
            _gsChart = gsChart;
        }

        public void ExportChart(DataTemplate dtemp, string expType)
        {
            var sl = new SimpleLink
            {
                DetailCount = 1,
                DetailTemplate = dtemp
            };


            // The handler must be attached before CreateDocument, because document generation is
            // what raises CreateDetail.
            sl.CreateDetail += sl_CreateDetail;

            // Generate the document.
            sl.CreateDocument(true);

            // expType is matched case-sensitively; any other value generates the document but
            // writes and opens nothing. Files go to the current working directory under fixed
            // names, so each export overwrites the last one.
            switch (expType)
            {
                case "Excel":
                    sl.ExportToXls("SummaryChart.xls");
                    Process.Start("SummaryChart.xls");
                    break;
                case "Image":
                    sl.ExportToImage("SummaryChart.png");
                    Process.Start("SummaryChart.png");
                    break;
                case "PDF":
                    sl.ExportToPdf("SummaryChart.pdf");
                    Process.Start("SummaryChart.pdf");
                    break;
            }
        }


        private void sl_CreateDetail(object sender, CreateAreaEventArgs e)
        {
            var vb = new VisualBrush(_gsChart);
            var vis = new DrawingVisual();
            DrawingContext dc = vis.RenderOpen();
            dc.DrawRectangle(vb, null, new Rect(0, 0, _gsChart.ActualWidth, _gsChart.ActualHeight));
            dc.Close();
            // Size comes from the chart's current layout, truncated to whole pixels at 96 DPI; for
            // example, 640.7 by 300.2 becomes a 640 by 300 bitmap.
            var rtb = new RenderTargetBitmap((int) (_gsChart.ActualWidth), (int) (_gsChart.ActualHeight), 96, 96,
                                             PixelFormats.Pbgra32);
            rtb.Render(vis);

            e.Data = rtb;
        }
    }
}
