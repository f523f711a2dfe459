/*
 * Groups a DevExpress line series, three WPF text blocks, a symbol and two flags into one object
 * so they can be handed around together; the constructor only stores its arguments, and the
 * auto-properties raise no change notifications.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using GARVILIX.Infrastructure.Helper;

namespace GARVILIX.Infrastructure.Controls.Chart
{
    public class CrossHairUICollection : BindableObject
    {
        /// <summary>
        /// stockCh is optional and defaults to false, so callers passing only the day flag get
        /// IsStockChart false.
        /// </summary>
        public CrossHairUICollection(LineSeries2D lineSeries, TextBlock txtValueShow, TextBlock txtPoint,
                                     string symbol
            , TextBlock txtDate, bool dayCh, bool stockCh = false)
        {
            LineSeries = lineSeries;
            TxtValueShow = txtValueShow;
            TxtPoint = txtPoint;
            Symbol = symbol;
            TxtCurrentDate = txtDate;
            DayChart = dayCh;
            IsStockChart = stockCh;
        }

        public LineSeries2D LineSeries { get; set; }
        public TextBlock TxtValueShow { get; set; }
        public TextBlock TxtPoint { get; set; }
        public string Symbol { get; set; }
        public TextBlock TxtCurrentDate { get; set; }
        public bool DayChart { get; set; }
        public bool IsStockChart { get; set; }
    }
}
