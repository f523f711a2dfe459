/*
 * Connects a PCViewModel to an SRChart. The constructor installs two callbacks on the view model:
 * one redraws the chart when a selection's details arrive, and the other removes a symbol's
 * series. On a primary selection the redraw first resets the chart. It then builds a new stacked
 * bar series for the selected symbol, gives it four points taken from the details model and adds
 * it to the diagram.
 */
using DevExpress.Xpf.Charts;
using GARVILIX.Infrastructure.Controls.Chart;
using GARVILIX.Modules.PriceChange.ViewModel;

namespace GARVILIX.Modules.PriceChange.Util
{
    public class PCViewPresenter
    {
        private readonly PCViewModel _pcViewModel;

        private readonly SRChart _pcChart;

        private const string _firstStack = "YHigh";

        private const string _secondStack = "YLow";

        private const string _thirdStack = "200Avg";

        private const string _fourthStack = "50Avg";

        public PCViewPresenter(PCViewModel pcViewModel, SRChart pcChart)
        {
            _pcViewModel = pcViewModel;
            _pcChart = pcChart;
            // Plain assignment replaces any earlier delegates, so only the latest presenter built
            // for this view model receives these calls.
            _pcViewModel.ItemSelectionChanged = OnItemSelectionChanged;
            _pcViewModel.RemoveSeriesAction = OnRemoveSeries;
        }

        #region methods

        private void OnItemSelectionChanged(bool isPrimarySelectionChanged)
        {
            // Nothing is drawn while no details model is set.
            if (_pcViewModel.DataObject == null) return;

            if (isPrimarySelectionChanged)
            {
                ResetChart.ResetSeriesAndUI(_pcChart);
            }
            
            PopulateChart();
        }

        public void PopulateChart()
        {
            _pcViewModel.BSeries = CreateChartSeries.GetBarStackedSeries(_pcViewModel.SelectedCompanySymb);

            //Hide Product Chart Title
            _pcChart.GSChartTitle.Visible = false;
            
            // Each of the four detail fields must hold text that double.Parse accepts in the
            // current culture, for example "152.3" gives a bar of 152.3.
            _pcViewModel.BSeries.Points.Add(new SeriesPoint(_firstStack, double.Parse(_pcViewModel.DataObject.YearlyHigh)));
            _pcViewModel.BSeries.Points.Add(new SeriesPoint(_secondStack, double.Parse(_pcViewModel.DataObject.YearlyLow)));
            _pcViewModel.BSeries.Points.Add(new SeriesPoint(_thirdStack, double.Parse(_pcViewModel.DataObject.TwoHunderedDayMovingAverage)));
            _pcViewModel.BSeries.Points.Add(new SeriesPoint(_fourthStack, double.Parse(_pcViewModel.DataObject.FiftydayMovingAverage)));


            _pcChart.GSChartDiagram.Series.Add(_pcViewModel.BSeries);
        }

        public void OnRemoveSeries(string symbol)
        {
            // Removes only the first series whose DisplayName equals the symbol, compared
            // case-sensitively; the break also avoids walking indexes that shifted after RemoveAt.
            for (int i = 0; i < _pcChart.GSChartDiagram.Series.Count; i++)
            {
                if (_pcChart.GSChartDiagram.Series[i].DisplayName.Equals(symbol))
                {
                    _pcChart.GSChartDiagram.Series.RemoveAt(i);
                    break;
                }
            }
        }

        #endregion
    }
}
