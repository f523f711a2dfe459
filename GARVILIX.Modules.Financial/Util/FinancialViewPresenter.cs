/*
 * Drives a stock chart from the view model. It sets the view model's CompanySelectionChanged
 * callback, and each call rebuilds a single candlestick series bound to a private observable
 * collection, then copies the view model's current records into it. Axis setup, title and stock
 * mode are applied once at construction, and later calls change only the series and the X range.
 */
using System.Collections.ObjectModel;
using DevExpress.Xpf.Charts;
using GARVILIX.Infrastructure.Controls.Chart;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.Summary;
using GARVILIX.Modules.Financial.ViewModel;

namespace GARVILIX.Modules.Financial.Util
{
    public class FinancialViewPresenter : BindableObject
    {
        private const string _scChartTitle = "Monthly Stock Chart";
            
        #region declaration
        private readonly FinancialViewModel _scViewModel;
        private SRChart _scChartControl;
        private CandleStickSeries2D _scChartSeries;
        #endregion

        #region properties

        public CandleStickSeries2D SCChartSeries
        {
            get { return _scChartSeries; }
            set
            {
                PropertyValueChange("SCChartSeries",
                                    ref _scChartSeries, value);
            }
        }

        public SRChart SCChartControl
        {
            get { return _scChartControl; }
            set
            {
                PropertyValueChange("SCChartControl",
                                    ref _scChartControl,
                                    value);
            }
        }
        #endregion

        private readonly ObservableCollection<StockHistoryRecordModel> _data;

        public FinancialViewPresenter(FinancialViewModel scViewModel,SRChart scChart)
        {
            _scChartSeries = new CandleStickSeries2D();

            _scViewModel = scViewModel;
            _scChartControl = scChart;

            _data = new ObservableCollection<StockHistoryRecordModel>();
            // Assignment replaces any earlier callback, so only the presenter built last for this
            // view model is notified.
            _scViewModel.CompanySelectionChanged = PopulateSCChart;

            SRChartAxisConfiguration.ConfigureMonthChart(_scChartControl, 2, "dd");
            _scChartControl.GSChartTitle.Content = _scChartTitle;
            _scChartControl.GSChartTitle.Visible = false;
            _scChartControl.IsStockChart = true;

        }

        public void PopulateSCChart()
        {
            // Clearing first leaves the new series as the only one in the diagram, which is what
            // lets Series[0] below refer to it.
            if (SCChartControl.GSChartDiagram != null && SCChartControl.GSChartDiagram.Series.Count > 0)
                SCChartControl.GSChartDiagram.Series.Clear();

            if(_data != null)
                _data.Clear();

            SCChartSeries = CreateChartSeries.GetStockSeries(_scViewModel.Symbol, "Date", "High", "Low", "Open", "Close");


            if(SCChartControl.GSChartDiagram != null)
                SCChartControl.GSChartDiagram.Series.Add(SCChartSeries);
            // The count argument is unused; the method always sets the X axis range to 0–20.
            AdjustAxisRange(_scViewModel.DataObject.Count, SCChartControl);

            if(SCChartControl.GSChartDiagram != null)
                SCChartControl.GSChartDiagram.Series[0].DataSource = _data;

            if (_data != null)
            {
                // Records are copied rather than DataObject being bound, so the series keeps the
                // same collection across selections and only its contents change.
                foreach (var sr in _scViewModel.DataObject)
                {
                    _data.Add(sr);
                }
            }
              
            SCChartControl.GSChartTitle.Visible = false;
        }
       

    /// <summary>
    /// Sets the internal X range to 0 through 20 whatever count is passed.
    /// </summary>
    private void AdjustAxisRange(int count, SRChart gsChart)
        {
            gsChart.GSChartXAxis.Range.SetInternalMinMaxValues(0, 20);
        }

    

      
    }
}
