/*
 * Shows the selected company's last eight quarter prices as pie-chart slices. The view model's
 * record is the chart's data context, and every property change on it queues a full redraw on the
 * UI thread.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using DORDAREN.Modules.QuarterPrice.ViewModel;
using GARVILIX.Infrastructure.Model.StockRecord;

namespace DORDAREN.Modules.QuarterPrice.View
{
    /// <summary>
    /// Interaction logic for QPView.xaml
    /// </summary>
    public partial class QPView : UserControl
    {
        public QPView()
        {
            InitializeComponent();
            var viewModel = new QPViewModel();
            pieChartControl.DataContext = viewModel.CompanyQuarterRecord;
            // The service fills the record on a background thread; each filled quarter becomes a slice.
            viewModel.CompanyQuarterRecord.PropertyChanged +=
                (sender, e) => Dispatcher.BeginInvoke(new Action(() => ShowQuarters(viewModel.CompanyQuarterRecord)));
            UnloadCommand.Command = viewModel.ViewUnloadCommand;
        }

        private void ShowQuarters(SRQuarterDataModel record)
        {
            // Clearing first makes each redraw rebuild the slices from scratch, so repeated
            // property changes do not pile up duplicates.
            Series.Points.Clear();
            var quarters = new[] { record.LastQ, record.SecondLastQ, record.ThirdLastQ, record.ForthLastQ,
                                   record.FifthLastQ, record.SixthLastQ, record.SeventhLastQ, record.EighthLastQ };
            for (var i = 0; i < quarters.Length; i++)
            {
                // Empty quarters are skipped but keep their place in the label, so with only LastQ
                // and ThirdLastQ set the slices are "Q-1" and "Q-3". Values are parsed with the
                // invariant culture, so "12.5" reads as 12.5 in any locale.
                if (!string.IsNullOrEmpty(quarters[i]))
                    Series.Points.Add(new SeriesPoint("Q-" + (i + 1), double.Parse(quarters[i], CultureInfo.InvariantCulture)));
            }
        }
    }
}
