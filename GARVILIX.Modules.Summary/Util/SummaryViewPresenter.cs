/*
 * Drives the summary charts for one view model. The constructor hooks five of its handlers into
 * the view model's callback properties, so selection changes, search-type changes, date-range
 * resets, series deletion and live record updates all arrive here. Each search type has its own
 * line chart, area chart, crosshair canvas and legend panel, picked by the view model's current
 * SType. A primary selection clears every line chart and rebuilds the area chart, while an added
 * symbol only appends a line series. The Current type plots live values against text indexes from
 * "0" and keeps the newest 180 in view; other types plot by date or, for one day, by a 1-based
 * counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARVILIX.Infrastructure.Controls.Chart;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.Summary;
using DORDAREN.Modules.Summary.ViewModels;
using GARVILIX.Modules.Summary.ViewModels;
using DevExpress.Xpf.Charts;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Globalization;

namespace GARVILIX.Modules.Summary.Util
{
    public class SummaryViewPresenter
    {
        #region private variables
        private readonly SummaryViewModel _smViewModel; 
        private const string _chartTitle = "Price Index";
        /// <summary>
        /// Keyed by search type and indexed directly with SType or SearchType.Current, so the
        /// active type must have an entry.
        /// </summary>
        private readonly Dictionary<SearchType, SummaryViewUICollection> _smViewUICollection;
        #endregion

        #region constructor

        public SummaryViewPresenter(SummaryViewModel viewModel, Dictionary<SearchType, SummaryViewUICollection> smUICollection)
        {
            _smViewModel = viewModel;
            _smViewUICollection= smUICollection;
            _smViewModel.ItemSelectionChanged = SMOnCompanySelectionChanged;
            _smViewModel.ChartSearchTypeChanged = SMOnSearchTypeChanged;
            _smViewModel.ChartInitialized = SMOnInitializeDateRangeChart;
            _smViewModel.ChartSeriesDeleted = OnDeleteLineChartSeries;
            _smViewModel.StockRecordUpdateEvent = AddChartPoint;
        }
        #endregion

        #region Summary functions

        /// <summary>
        /// True means the main symbol changed: every line chart is emptied, the current type's area
        /// chart is reset and the live series map is cleared before the main symbol is drawn again.
        /// False adds a line for the last added symbol beside those already shown.
        /// </summary>
        private void SMOnCompanySelectionChanged(bool isPrimaryItemChanged)
        {
            if(_smViewModel.PIDataRecords==null)return;
            if (isPrimaryItemChanged)
            {
                ClearLineChartData();
                ResetAreaChartSeries();
                // FillLineChartSeries registers live series under their symbol as key, so the map
                // is emptied before the main symbol's series is registered again.
                _smViewModel.CLineSeries.Clear();

                // initialize linechart
                ConfigureLineChartUI(_smViewModel.MainSelectedSymbol);

                // initialize areachart
                PopulatePriceIndexAreaChart();
            }
            else
            {
                ConfigureLineChartUI(_smViewModel.LastAddedSymbol);
            }
        }

        private void ClearLineChartData()
        {
            foreach (var kv in _smViewUICollection)
            {
                ResetLineChartUICollection(kv.Value.CnvCrossHair, kv.Value.SPCursorPointValue, kv.Value.LineChart);
            }
        }
        private void SMOnSearchTypeChanged(string currentSymbol)
        {
            // Both the historical and the live records must be present, whichever type is now
            // selected.
            if (_smViewModel.PIDataRecords == null||_smViewModel.PICurrentDataRecords==null) return;

            ConfigureLineChartUI(currentSymbol);
            // The area chart shows one series for the main symbol, so it is rebuilt for the new
            // type rather than added to, and only from the main symbol's records.
            if (!currentSymbol.Equals(_smViewModel.MainSelectedSymbol)) return;
            ResetAreaChartSeries();
            PopulatePriceIndexAreaChart();
        }

        /// <summary>
        /// Only the DateRange entry is emptied: its line chart series, crosshair canvas and legend.
        /// The null and count checks skip parts that are absent or already empty, and its area
        /// chart is left as is.
        /// </summary>
        private void SMOnInitializeDateRangeChart()
        {
            foreach (var kv in _smViewUICollection)
            {
                if (kv.Key == SearchType.DateRange)
                {
                    if (kv.Value.LineChart.GSChartDiagram != null && kv.Value.LineChart.GSChartDiagram.Series.Count > 0)
                        kv.Value.LineChart.GSChartDiagram.Series.Clear();
                    if (kv.Value.CnvCrossHair != null && kv.Value.CnvCrossHair.Children.Count > 0)
                        kv.Value.CnvCrossHair.Children.Clear();
                    if (kv.Value.SPCursorPointValue != null && kv.Value.SPCursorPointValue.Children.Count > 0)
                        kv.Value.SPCursorPointValue.Children.Clear();
                }
            }
        }

        /// <summary>
        /// The symbol is removed from the line chart of every search type, not just the one shown.
        /// </summary>
        private void OnDeleteLineChartSeries(string symbol)
        {
            foreach (var kv in _smViewUICollection)
            {
                DeletePriceIndexUIItems(kv.Value.LineChart, kv.Value.SPCursorPointValue, symbol);
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// True numbers points 1, 2, 3 in Counter order, with Price parsed as a number; false or
        /// null plots Close against Date in date order. With null, both flags passed to
        /// GetAreaSeries are false. The built series is also kept in ASeries.
        /// </summary>
        public AreaSeries2D FillAreaSeries(string symbol, bool? isDay)
        {
        _smViewModel.ASeries = CreateChartSeries.GetAreaSeries(isDay == true, isDay == false, symbol);

            if (isDay == true)
            {
                var count = 1;
                foreach (var rec in _smViewModel.PIDataRecords.OrderBy(p => p.Counter))
                {
                    // double.Parse uses the current culture, so a price with another decimal
                    // separator or an empty one throws FormatException.
                    _smViewModel.ASeries.Points.Add(new SeriesPoint(count, double.Parse(rec.Price)));

                    count++;
                }
            }
            else
            {
                foreach (var rec in _smViewModel.PIDataRecords.OrderBy(p => p.Date))
                {
                    _smViewModel.ASeries.Points.Add(new SeriesPoint(rec.Date, rec.Close));
                }
            }

            return _smViewModel.ASeries;
        }

       /// <summary>
       /// For Current, the dayChart argument is not used: a series is built from all live values
       /// with labels "0", "1" and so on, stored in CLineSeries under the symbol and added to the
       /// chart here. Other types only build LSeries; PopulatePriceIndexLineChart, called next by
       /// ConfigureLineChartUI, puts it on the chart.
       /// </summary>
       public void FillLineChartSeries(string symbol, SRChart srChart, bool? dayChart)
        {
            if(_smViewModel.SType==SearchType.Current)
            {
                var count = 0;
                var sSeries = CreateChartSeries.GetLineSeries(true,false,2, symbol);

           
                foreach (var rec in _smViewModel.PICurrentDataRecords)
                {
                    sSeries.Points.Add(new SeriesPoint(count.ToString(CultureInfo.InvariantCulture), double.Parse(rec.CurrentValue)));
                    count++;
                }
                _smViewModel.CLineSeries.Add(symbol, sSeries);
                srChart.GSChartDiagram.Series.Add( _smViewModel.CLineSeries[symbol]);
                // For example, 250 live records set the visible X range to 70 through 250.
                AdjustAxisRange(_smViewModel.PICurrentDataRecords.Count, srChart);
            }
            else{
      
            _smViewModel.LSeries = CreateChartSeries.GetLineSeries(dayChart == true, dayChart == false,1,  symbol);
            // The string key is "One Day" only when dayChart is true; false and null take the
            // default branch.
            switch (dayChart == true ? "One Day" : "Else")
            {
                case "One Day":
                            var count = 1;
                            foreach (var rec in _smViewModel.PIDataRecords.OrderBy(p => p.Counter))
                            {
                                _smViewModel.LSeries.Points.Add(new SeriesPoint(count, double.Parse(rec.Price)));

                                count++;
                            }

                            break;
                       default:
                            foreach (var rec in _smViewModel.PIDataRecords.OrderBy(p => p.Date))
                            {
                                _smViewModel.LSeries.Points.Add(new SeriesPoint(rec.Date, rec.Close));
                            }

                                break;
            }
            }
        }

        /// <summary>
        /// Called once per live record after it has been appended to PICurrentDataRecords, since
        /// the new point takes the last index as its label: the fifth record is labelled "4". A
        /// symbol with no live series is ignored. The main symbol's point also goes to CASeries,
        /// which PopulatePriceIndexAreaChart sets when it builds the live area chart.
        /// </summary>
        public void AddChartPoint(string symbol)
        {
            if (!_smViewModel.CLineSeries.ContainsKey(symbol))return;
            int indexNewItem = _smViewModel.PICurrentDataRecords.Count - 1;
            _smViewModel.CLineSeries[symbol].Points.Add(new SeriesPoint(indexNewItem.ToString(CultureInfo.InvariantCulture), double.Parse(_smViewModel.PICurrentDataRecords[indexNewItem].CurrentValue.Trim())));
            if (_smViewModel.MainSelectedSymbol.Equals(symbol))
                _smViewModel.CASeries.Points.Add(new SeriesPoint(indexNewItem.ToString(CultureInfo.InvariantCulture),
                                                                double.Parse(_smViewModel.PICurrentDataRecords[indexNewItem].CurrentValue.Trim())));
            // Up to 180 points fit in the window; after that the visible X range of the Current
            // charts, whichever type is shown, slides to the newest 180, e.g. 200 records show 20
            // to 200.
            if (_smViewModel.PICurrentDataRecords.Count <= 180)return;

            _smViewUICollection[SearchType.Current].LineChart.GSChartXAxis.Range.SetInternalMinMaxValues(_smViewModel.PICurrentDataRecords.Count - 180, _smViewModel.PICurrentDataRecords.Count);
            if (_smViewModel.MainSelectedSymbol.Equals(symbol))
                _smViewUICollection[SearchType.Current].AreaChart.GSChartXAxis.Range.SetInternalMinMaxValues(_smViewModel.PICurrentDataRecords.Count - 180, _smViewModel.PICurrentDataRecords.Count);
        }
        /// <summary>
        /// Applies the same 180-point window as AddChartPoint once, when a chart is first filled;
        /// 180 or fewer points leave the range unchanged.
        /// </summary>
        private void AdjustAxisRange(int count, SRChart gsChart)
        {
            if (count <= 180)return;
            gsChart.GSChartXAxis.Range.SetInternalMinMaxValues(count - 180, count);
        }
        /// <summary>
        /// Only the first series whose DisplayName equals the symbol and the first crosshair entry
        /// with that symbol are removed. Every legend line for it is removed, and every child of
        /// the panel must be a TextBlock for the cast to succeed.
        /// </summary>
        public void DeletePriceIndexUIItems(SRChart smChart, StackPanel smStackPanel, string symbol)
        {


            for (var i = 0; i < smChart.GSChartDiagram.Series.Count; i++)
                if (smChart.GSChartDiagram.Series[i].DisplayName.Equals(symbol))
                {
                    smChart.GSChartDiagram.Series.RemoveAt(i);
                    break;
                }
            for (var i = 0; i < smChart.SeriesUICollection.Count; i++)
                if (smChart.SeriesUICollection[i].Symbol.Equals(symbol))
                {
                    smChart.SeriesUICollection.RemoveAt(i);
                    break;
                }


            // Legend text reads "SYMBOL value", so it is matched by the symbol and a space; after
            // RemoveAt the index is stepped back, so the item that follows is checked too.
            for (var i = 0; i < smStackPanel.Children.Count; i++)
            {
                var tb = (TextBlock) smStackPanel.Children[i];
                if (!tb.Text.StartsWith(symbol + " ", StringComparison.Ordinal))continue;
                smStackPanel.Children.RemoveAt(i--);
            }
        }
        /// <summary>
        /// Resets only the area chart of the type now selected; other types keep theirs until they
        /// are shown.
        /// </summary>
        public void ResetAreaChartSeries()
        {
            var gsChart = _smViewUICollection[_smViewModel.SType].AreaChart;
            ResetChart.ResetSeriesAndUI(gsChart);
        }

        /// <summary>
        /// Canvas and panel may be null and are then skipped; the chart itself is passed straight
        /// to ResetChart.
        /// </summary>
        public void ResetLineChartUICollection(Canvas cnv, StackPanel sp, SRChart smChart)
        {
           ResetChart.ResetSeriesAndUI(smChart);
           if (cnv != null && cnv.Children.Count > 0)
               cnv.Children.Clear();
           if (sp != null && sp.Children.Count > 0)
               sp.Children.Clear();
        }
        /// <summary>
        /// For Current, the symbol comes from the first live record, so at least one must exist.
        /// The series is stored in CASeries as well, which is where AddChartPoint appends the main
        /// symbol's later points.
        /// </summary>
        public void PopulatePriceIndexAreaChart()
        {
            var gsChart = _smViewUICollection[_smViewModel.SType].AreaChart;

            if (_smViewModel.SType == SearchType.Current)
            {
                // Live area points are numbered from 0, like the line points and AddChartPoint.
                var count = 0;
                var cSeries = CreateChartSeries.GetAreaSeries(true,false,_smViewModel.PICurrentDataRecords[0].Symbol);
                foreach (var rec in _smViewModel.PICurrentDataRecords)
                {
                   cSeries.Points.Add(new SeriesPoint(count.ToString(CultureInfo.InvariantCulture), double.Parse(rec.CurrentValue)));
                   count++;
                }
                _smViewModel.CASeries = cSeries;
                gsChart.GSChartDiagram.Series.Add(cSeries);
                gsChart.GSAreaChartSeries = cSeries;
                AdjustAxisRange( _smViewModel.PICurrentDataRecords.Count, gsChart);
            }
            else
            {
                // The DateRange axes are rebuilt on each call with the range's length in days;
                // other types keep the axes set in InitializeChartSeries.
                if (_smViewModel.SType == SearchType.DateRange)
                {
                    SRChartAxisConfiguration.InitializeDateTimeChartSeries(gsChart,
                                                                           SummaryChartConfigure.
                                                                               SearchTypeToAxisFormatConverter(
                                                                                   SearchType.DateRange), true,
                                                                           _chartTitle, _smViewModel.DateRangeDuration.Days);

                }

                gsChart.GSChartTitle.Visible = false;
                // The flag is never null here: OneDay gives counter-based points, every other type
                // gives date-based points.
                gsChart.GSAreaChartSeries = FillAreaSeries(_smViewModel.MainSelectedSymbol, _smViewModel.SType==SearchType.OneDay);
              
                gsChart.GSChartDiagram.Series.Add(gsChart.GSAreaChartSeries);
            }
        }

        /// <summary>
        /// For Current the series is already on the chart, so DataContext points at the whole live
        /// series map. Otherwise LSeries is added here. In both cases the crosshair entry is
        /// registered, which lets DeletePriceIndexUIItems find it by symbol.
        /// </summary>
        public void PopulatePriceIndexLineChart(CrossHairUICollection crossHairCollection, SRChart smChart)
        {
            if (_smViewModel.SType == SearchType.OneDay)
            {
                crossHairCollection.DayChart = false;
            }

            if (_smViewModel.SType == SearchType.Current)
            {
                
                smChart.DataContext = _smViewModel.CLineSeries;
            }
            else
            {
                smChart.GSChartDiagram.Series.Add(_smViewModel.LSeries);
                smChart.DataContext = _smViewModel.LSeries;
            }

            smChart.SeriesUICollection.Add(crossHairCollection);
        }

        /// <summary>
        /// Adds a legend line and a 3-by-3 marker for the symbol, then fills and attaches its line
        /// series. The text colour comes from the legend's child count before the add, so each new
        /// symbol gets the colour for its position. Legend text and marker are added only when the
        /// panel exists.
        /// </summary>
        public void ConfigureLineChartUI(string symbol)
        {
            var cnv = _smViewUICollection[_smViewModel.SType].CnvCrossHair;
            var sp = _smViewUICollection[_smViewModel.SType].SPCursorPointValue;
            var lineChart = _smViewUICollection[_smViewModel.SType].LineChart;
            var dateText = _smViewUICollection[_smViewModel.SType].DtValue;
            var priceText = new TextBlock
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness { Bottom = 0, Left = 5, Right = 0, Top = 0 },
                Width = 70
                
            };
            var rect = new TextBlock { Background = new SolidColorBrush(Colors.AntiqueWhite), Height = 3, Width = 3 };
            if (sp!=null)
            {
                priceText.Foreground = SummaryChartConfigure.GetTextColor(sp.Children.Count);
                sp.Children.Add(priceText);
                cnv.Children.Add(rect);
            }


            // DateRange line axes are rebuilt with the real duration before the series is filled,
            // as the area chart does.
            if (_smViewModel.SType == SearchType.DateRange)
                SRChartAxisConfiguration.InitializeDateTimeChartSeries(lineChart,
                                                                       SummaryChartConfigure.
                                                                           SearchTypeToAxisFormatConverter(
                                                                               SearchType.DateRange), false,
                                                                       _chartTitle, _smViewModel.DateRangeDuration.Days);

            FillLineChartSeries(symbol, lineChart, _smViewModel.SType==SearchType.OneDay);

            if (_smViewModel.SType == SearchType.Current)
            PopulatePriceIndexLineChart(new CrossHairUICollection(_smViewModel.CLineSeries[_smViewModel.PICurrentDataRecords[0].Symbol], priceText, rect, symbol, dateText, false, true), lineChart);
            else
            {
                PopulatePriceIndexLineChart(new CrossHairUICollection(_smViewModel.LSeries, priceText, rect, symbol, dateText, true, false), lineChart);

            }

        }

        /// <summary>
        /// Sets up axes for every entry. OneMonth and Year map to "LineAndAreaChart" and, like any
        /// unnamed type, take the default date-time setup with duration 0. DateRange is skipped
        /// because its axes are built per search with the real duration. OneDay gets the custom day
        /// axes and Current a 180-point stock layout.
        /// </summary>
        public void InitializeChartSeries()
        {
            foreach (var kv in _smViewUICollection)
                {
                    switch (kv.Key==SearchType.OneMonth||kv.Key==SearchType.Year?"LineAndAreaChart":kv.Key.ToString())
                {
                    case "DateRange":
                        break;
                    case "OneDay":
                        SRChartAxisConfiguration.InitializeCustomDayChartSeries(kv.Value.AreaChart,
                                                                          SummaryChartConfigure.
                                                                              SearchTypeToAxisFormatConverter(
                                                                                  kv.Key),true, _chartTitle);
                        SRChartAxisConfiguration.InitializeCustomDayChartSeries(kv.Value.LineChart,
                                                                                  SummaryChartConfigure.
                                                                                      SearchTypeToAxisFormatConverter(
                                                                                          kv.Key),false, _chartTitle);
                        break;
                    case "Current":
                        SRChartAxisConfiguration.ConfigureStockChart(180, kv.Value.LineChart,false);
                        // Only the line chart gets the title text; the area chart's title is
                        // styled below, but its content is not set here.
                        kv.Value.LineChart.GSChartTitle.Content = _chartTitle;
                        kv.Value.LineChart.GSChartTitle.Dock = Dock.Top;
                        kv.Value.LineChart.GSChartTitle.FontSize = 20;
                        kv.Value.LineChart.GSChartTitle.Foreground = new SolidColorBrush(Colors.Silver);
                        kv.Value.LineChart.GSChartTitle.FontWeight = FontWeights.Thin;
                        SRChartAxisConfiguration.ConfigureStockChart(180, kv.Value.AreaChart,true);
                        kv.Value.AreaChart.GSChartTitle.Dock = Dock.Top;
                        kv.Value.AreaChart.GSChartTitle.FontSize = 20;
                        kv.Value.AreaChart.GSChartTitle.Foreground = new SolidColorBrush(Colors.Silver);
                        kv.Value.AreaChart.GSChartTitle.FontWeight = FontWeights.Thin;
                        break;
                    default:
                        SRChartAxisConfiguration.InitializeDateTimeChartSeries(kv.Value.AreaChart,
                                                                               SummaryChartConfigure.
                                                                                   SearchTypeToAxisFormatConverter(
                                                                                       kv.Key),true, _chartTitle,0);
                        SRChartAxisConfiguration.InitializeDateTimeChartSeries(kv.Value.LineChart,
                                                                               SummaryChartConfigure.
                                                                                   SearchTypeToAxisFormatConverter(
                                                                                       kv.Key),false, _chartTitle,0);

                        break;
                }
            }
        }
        #endregion

    }
}
