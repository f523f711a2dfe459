using DevExpress.Xpf.Charts;
using GARVILIX.Infrastructure.Controls.Chart;
using GARVILIX.Modules.PriceChange.ViewModel;

namespace GARVILIX.Modules.PriceChange.Util
{
    public class PCViewPresenter
    {
        private readonly PCViewModel _yViewModel;

        private readonly SRChart _pcChart;

        private const string _firstStack = "YHigh";

        private const string _secondStack = "YLow";

        private const string _thirdStack = "200Avg";

        private const string _forthStack = "50Avg";

        public PCViewPresenter(PCViewModel yViewModel, SRChart yProductChart)
        {
            _yViewModel = yViewModel;
            _pcChart = yProductChart;
            _yViewModel.ItemSelectionChanged = OnYearlyProductItemSelectionChanged;
            _yViewModel.RemoveSeriesAction = OnDeleteProductSeries;
        }

        #region methods

        private void OnYearlyProductItemSelectionChanged(bool isPrimarySelectionChanged)
        {
            // DataObject is set in the constructor, so this only stops a callback after something
            // clears it.
            if (_yViewModel.DataObject == null) return;

            if (isPrimarySelectionChanged)
            {
                ResetChart.ResetSeriesAndUI(_pcChart);
            }
            
            PopulateProductChart();
        }

        public void PopulateProductChart()
        {
            // Each call builds a fresh series and replaces BSeries; without the reset in the
            // caller, old series stay on the diagram.
            _yViewModel.BSeries = CreateChartSeries.GetBarStackedSeries(_yViewModel.SelectedCompanySymb);

            //Hide Product Chart Title
            _pcChart.GSChartTitle.Visible = false;
            
            // double.Parse uses the current culture and throws on null or non-numeric strings, so
            // every one of the four fields must hold a number.
            _yViewModel.BSeries.Points.Add(new SeriesPoint(_firstStack, double.Parse(_yViewModel.DataObject.YearlyHigh)));
            _yViewModel.BSeries.Points.Add(new SeriesPoint(_secondStack, double.Parse(_yViewModel.DataObject.YearlyLow)));
            _yViewModel.BSeries.Points.Add(new SeriesPoint(_thirdStack, double.Parse(_yViewModel.DataObject.TwoHunderedDayMovingAverage)));
            _yViewModel.BSeries.Points.Add(new SeriesPoint(_forthStack, double.Parse(_yViewModel.DataObject.FiftydayMovingAverage)));


            _pcChart.GSChartDiagram.Series.Add(_yViewModel.BSeries);
        }

        public void OnDeleteProductSeries(string symbol)
        {
            // Removes only the first series whose DisplayName matches; a symbol with duplicate
            // series needs one call per series.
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
