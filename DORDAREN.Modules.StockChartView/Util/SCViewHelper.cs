/*
 * Binds a view model to a candlestick chart. The constructor configures the chart for monthly
 * display and sets PopulateSCChart as the view model's CompanySelectionChanged callback, so each
 * finished load redraws the chart. PopulateSCChart removes the old series and builds a new one for
 * the current symbol. It then binds the series to a private collection and copies the view model's
 * DataObject records into it.
 */
using DevExpress.Xpf.Charts;
using GARVILIX.Infrastructure.Controls.Chart;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.Summary;
using DORDAREN.Modules.StockChartView.ViewModel;
using System.Collections.ObjectModel;

namespace DORDAREN.Modules.StockChartView.Util
{
    public class SCViewHelper : BindableObject
    {
        private const string _scChartTitle = "Monthly Stock Chart";

        private readonly SCViewModel _scViewModel;

        private SRChart _scChartControl;

        private CandleStickSeries2D _scChartSeries;

        public CandleStickSeries2D SCChartSeries
        {
            get { return _scChartSeries; }
            set { PropertyValueChange("SCChartSeries", ref _scChartSeries, value); }
        }

        public SRChart SCChartControl
        {
            get { return _scChartControl; }
            set { PropertyValueChange("SCChartControl", ref _scChartControl, value); }
        }

        private ObservableCollection<StockHistoryRecordModel> _data;

        public SCViewHelper(SCViewModel scViewModel, SRChart scChart)
        {
            _scChartSeries = new CandleStickSeries2D();
            _scViewModel = scViewModel;
            _scChartControl = scChart;
            _data = new ObservableCollection<StockHistoryRecordModel>();
            // Through this delegate the view model holds the only reference to the helper, since
            // SCView discards it.
            _scViewModel.CompanySelectionChanged = PopulateSCChart;
            
            ///Setup the chart control 
            SRChartAxisConfiguration.ConfigureMonthChart(_scChartControl, 2,"dd");
            _scChartControl.GSChartTitle.Content = _scChartTitle;
            // The title is kept hidden here and again after each redraw.
            _scChartControl.GSChartTitle.Visible = false;
            _scChartControl.IsStockChart = true;
        }

        public void PopulateSCChart()
        {
            // Clearing first leaves Series[0] as the new series when it is added below.
            if (SCChartControl.GSChartDiagram != null && SCChartControl.GSChartDiagram.Series.Count > 0)
                SCChartControl.GSChartDiagram.Series.Clear();

            if (_data != null)
                _data.Clear();

            SCChartSeries = CreateChartSeries.GetStockSeries(_scViewModel.Symbol, "Date", "High", "Low", "Open", "Close");
            SCChartControl.GSChartDiagram.Series.Add(SCChartSeries);
            AdjustAxisRange(_scViewModel.DataObject.Count, SCChartControl);
            // The source is bound before the records are copied, so the chart gets each record
            // through the collection's add notifications.
            SCChartControl.GSChartDiagram.Series[0].DataSource = _data;
            foreach (StockHistoryRecordModel para in _scViewModel.DataObject)
            {
                _data.Add(para);
            }

            SCChartControl.GSChartTitle.Visible = false;
        }

        private void AdjustAxisRange(int count, SRChart gsChart)
        {
            // The range is always set to 0 through 20, whatever count is passed.
            gsChart.GSChartXAxis.Range.SetInternalMinMaxValues(0, 20);
           
        }
    }
}
