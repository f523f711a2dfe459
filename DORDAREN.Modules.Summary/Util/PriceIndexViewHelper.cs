/*
 * Draws the summary price index charts for each search type, keeping the line chart, area chart,
 * crosshair markers and value readouts in step with the view model. The constructor hands four
 * callbacks to the view model, which then drives adding, replacing and deleting symbols. Line
 * charts can show several symbols at once: each one gets a line series, a coloured readout in a
 * stack panel and a small marker on the crosshair canvas. The area chart shows only the main
 * symbol. Controls are picked by the view model's current SType, so that value must be set before
 * any callback runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Charts;
using GARVILIX.Infrastructure.Controls.Chart;
using DORDAREN.Modules.Summary.ViewModels;

namespace DORDAREN.Modules.Summary.Util
{
    /// <summary>
    /// Holds the controls used by one search type. The helper keeps one of these per key in its
    /// dictionary.
    /// </summary>
    public class PriceIndexUICollection
    {
        /// <summary>
        /// ConfigureLineChartUI adds a 5 by 5 marker here for each symbol it configures.
        /// </summary>
        public Canvas CnvCrossHair { get; set; }
        /// <summary>
        /// Holds one readout TextBlock per plotted symbol. A readout is removed when its text
        /// starts with that symbol followed by a space.
        /// </summary>
        public StackPanel SPCursorPointValue { get; set; }
        public SRChart LineChart { get; set; }
        public SRChart AreaChart { get; set; }
        /// <summary>
        /// Passed to each CrossHairUICollection together with that symbol's readout and marker.
        /// </summary>
        public TextBlock DtValue { get; set; }
    }

    /// <summary>
    /// Provide Support for appropriately displaying controls in manner to reducing cluttering of View.cs
    /// This mainly handles Summary's First Chart CloseChart Graph
    /// </summary>
    public class PriceIndexViewHelper
    {
        private const string _chartTitle = "Price Index";
        private readonly SMPriceIndexViewModel _piViewModel;

        /// <summary>
        /// Must hold an entry for every SearchType the view model can take as SType; otherwise the
        /// indexers below throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<SearchType, PriceIndexUICollection> _piViewUICollection;

        /// <summary>
        /// Provides UI Behavior support to PriceIndexView.xaml, this class has been implemented
        /// to minimize clutter in View.xaml.cs
        /// </summary>
        /// <param name="viewModel">The Common ViewModel- SMPriceIndexViewModel.Cs</param>
        /// <param name="piUICollection"> Given the UI of this module (SMPriceIndexView), how have
        /// the UI elements been arranged for each search type. Each UI item type represent 
        /// PriceIndexUICollection.</param> 
        public PriceIndexViewHelper(SMPriceIndexViewModel viewModel,
            Dictionary<SearchType, PriceIndexUICollection> piUICollection)
        {
            _piViewModel = viewModel;
            _piViewUICollection = piUICollection;
            // From here on the view model calls back into this helper for selection changes,
            // search type changes, date range initialisation and series deletion.
            _piViewModel.ItemSelectionChanged = SMOnCompanySelectionChanged;
            _piViewModel.ChartSearchTypeChanged = SMOnSearchTypeChanged;
            _piViewModel.ChartInitialized = SMOnInitializeDateRangeChart;
            _piViewModel.ChartSeriesDeleted = OnDeleteLineChartSeries;
        }
        /// <summary>
        /// A change of the primary item rebuilds everything: all line charts are cleared, then the
        /// main symbol is plotted again and the area chart is refilled. Any other change only adds
        /// a line for LastAddedSymbol beside the lines already drawn. When no records are loaded,
        /// nothing happens.
        /// </summary>
        private void SMOnCompanySelectionChanged(bool isPrimaryItemChanged)
        {
            if (_piViewModel.PIDataRecords == null || _piViewModel.PIDataRecords.Count == 0) return;
            if (isPrimaryItemChanged)
            {
                ClearLineChartData();
                ResetAreaChartSeries();
                ConfigureLineChartUI(_piViewModel.MainSelectedSymbol);
                PopulatePriceIndexAreaChart();
                return;
            }
            ConfigureLineChartUI(_piViewModel.LastAddedSymbol);
        }

        /// <summary>
        /// Clears the line chart, markers and readouts of every search type, not only the current
        /// one, so a new main symbol leaves no old lines on other tabs.
        /// </summary>
        private void ClearLineChartData()
        {
            foreach (
                KeyValuePair<SearchType, PriceIndexUICollection> uiType in _piViewUICollection)
            {
                ResetLineChartUICollection(uiType.Value.CnvCrossHair, uiType.Value.SPCursorPointValue,
                                           uiType.Value.LineChart);

            }
        }

        private void SMOnSearchTypeChanged(string currentSymbol)
        {
            // Line chart is configured before the area chart is reset and refilled; both use the
            // records already loaded for the current symbol, and the area chart, which shows the
            // main symbol, is refilled only from the main symbol's records.
            if (_piViewModel.PIDataRecords == null || _piViewModel.PIDataRecords.Count == 0) return;
            ConfigureLineChartUI(currentSymbol);
            // When the symbol is not the main one, the area chart is left as it is.
            if (!currentSymbol.Equals(_piViewModel.MainSelectedSymbol)) return;
            ResetAreaChartSeries();
            PopulatePriceIndexAreaChart();
        }

        /// <summary>
        /// Only the DateRange entry is emptied. Its canvas and panel are checked for null, but its
        /// LineChart is assumed to exist.
        /// </summary>
        private void SMOnInitializeDateRangeChart()
        {
            foreach (
                KeyValuePair<SearchType, PriceIndexUICollection> uiType in _piViewUICollection)
            {
                if (uiType.Key != SearchType.DateRange) continue;
                if (uiType.Value.LineChart.GSChartDiagram != null && uiType.Value.LineChart.GSChartDiagram.Series.Count > 0) 
                    uiType.Value.LineChart.GSChartDiagram.Series.Clear();
                if (uiType.Value.CnvCrossHair != null && uiType.Value.CnvCrossHair.Children.Count > 0) 
                    uiType.Value.CnvCrossHair.Children.Clear();
                if (uiType.Value.SPCursorPointValue != null && uiType.Value.SPCursorPointValue.Children.Count > 0) 
                    uiType.Value.SPCursorPointValue.Children.Clear();
            }
        }

        /// <summary>
        /// Removes the symbol from the line chart of every search type, not only the one on screen.
        /// </summary>
        private void OnDeleteLineChartSeries(string symbol)
        {
            foreach (
                KeyValuePair<SearchType, PriceIndexUICollection> uiType in _piViewUICollection)
            {
                DeletePriceIndexUIItems(uiType.Value.LineChart,
                                            uiType.Value.SPCursorPointValue, symbol);
            }
        }

        /// <summary>
        /// Refresh Data series collection for AreaSeries2D
        /// </summary>
        public AreaSeries2D FillAreaSeries(string symbol, bool? isDay)
        {
            // For one-day charts, x is the position in date order, not the timestamp. For example,
            // records at 9:30, 9:31 and 9:32 plot at x = 1, 2 and 3.
            var xValue = 1;
            // A null isDay counts as false, because only true passes the == true test.
            _piViewModel.ASeries = GARVILIX.Infrastructure.Controls.Chart.CreateChartSeries.GetAreaSeries(isDay == true, isDay == true, symbol);

            foreach (var stpi in _piViewModel.PIDataRecords.OrderBy(p => p.Date))
            {
                if (isDay == true)
                {
                    _piViewModel.ASeries.Points.Add(new SeriesPoint(xValue, stpi.Close));
                    xValue++;
                }
                else _piViewModel.ASeries.Points.Add(new SeriesPoint(stpi.Date, stpi.Close));
            }
            // The new series replaces ASeries on the view model and is also returned to the
            // caller.
            return _piViewModel.ASeries;
        }
        /// <summary>
        /// Refresh data series for Linechart
        /// </summary>
        /// <param name="symbol">String. provide the symbol for this data</param>
        /// <param name="dayChart">Nullable Boolean, true if are woking on one day chart.</param>
        public void FillLineChartSeries(string symbol, bool? dayChart)
        {
            var xValue = 1;
            // Each call replaces LSeries, which PopulatePriceIndexLineChart then adds to the
            // chart, so this must run first.
            _piViewModel.LSeries = GARVILIX.Infrastructure.Controls.Chart.CreateChartSeries.GetLineSeries(dayChart == true, dayChart == true, 1, symbol);

            foreach (var stpi in _piViewModel.PIDataRecords.OrderBy(p => p.Date))
            {
                if (dayChart == true)
                {
                    _piViewModel.LSeries.Points.Add(new SeriesPoint(xValue, stpi.Close));
                    xValue++;
                }
                else
                {
                    _piViewModel.LSeries.Points.Add(new SeriesPoint(stpi.Date, stpi.Close));
                }
            }
        }

        /// <summary>
        /// Unpopulate Summaryinformation on Demand
        /// </summary>
        public void DeletePriceIndexUIItems(SRChart smChart, StackPanel smStackPanel,  string symbol)
        {
            // Only the first series whose DisplayName equals the symbol is removed. The break ends
            // the loop at that match.
            for (var i = 0; i < smChart.GSChartDiagram.Series.Count; i++)
            {
                if (smChart.GSChartDiagram.Series[i].DisplayName.Equals(symbol))
                {
                    smChart.GSChartDiagram.Series.RemoveAt(i);
                    break;
                }
            }

            // Likewise, only the first crosshair entry for the symbol is removed.
            for (var i = 0; i < smChart.SeriesUICollection.Count; i++)
            {
                if (smChart.SeriesUICollection[i].Symbol.Equals(symbol))
                {
                    smChart.SeriesUICollection.RemoveAt(i);
                    break;
                }
            }
            
            // Readouts read "SYMBOL value", so they are matched by the symbol and a space. The index
            // is stepped back after RemoveAt, so the entry that shifts into slot i is checked too.
            for (var i = 0;i < smStackPanel.Children.Count; i++ )
            {
                // Every child of the panel must be a TextBlock, or this cast throws
                // InvalidCastException.
                var tb = (TextBlock)(smStackPanel.Children[i]);
                if (tb.Text.StartsWith(symbol + " ", StringComparison.Ordinal))
                {
                    smStackPanel.Children.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// Reset UI for Area graph
        /// </summary>
        public void ResetAreaChartSeries()
        {
            // Only the area chart of the current search type is reset.
            SRChart smChart = _piViewUICollection[_piViewModel.SType].AreaChart;
            ResetChart.ResetSeriesAndUI(smChart);
        }

        public void ResetLineChartUICollection(Canvas cnv, StackPanel sp,
                                               SRChart smChart)
        {
            ResetChart.ResetSeriesAndUI(smChart);
            // Either the canvas or the panel may be null; the chart may not.
            if (cnv != null && cnv.Children.Count > 0) cnv.Children.Clear();
            if (sp != null && sp.Children.Count > 0) sp.Children.Clear();
        }

        /// <summary>
        /// Populates data for  Area
        /// </summary>
        public void PopulatePriceIndexAreaChart() 
        {
            // The DateRange axis is set up again on each fill, using the current duration in days.
            // Other search types get their axes once, in InitializeChartSeries.
            SRChart smChart = _piViewUICollection[_piViewModel.SType].AreaChart;
            if (_piViewModel.SType == SearchType.DateRange)
            {
                SRChartAxisConfiguration.InitializeDateTimeChartSeries(smChart, SMChartConfigure.SearchTypeToAxisFormatConverter(SearchType.DateRange), true, _chartTitle,_piViewModel.DateRangeDuration.Days);
            }

            smChart.GSChartTitle.Visible = false;
            // The area series always plots MainSelectedSymbol, whatever symbol triggered the
            // refresh.
            smChart.GSAreaChartSeries = FillAreaSeries(_piViewModel.MainSelectedSymbol, (_piViewModel.SType == SearchType.OneDay));
            smChart.GSChartDiagram.Series.Add(smChart.GSAreaChartSeries);
        }

        public void PopulatePriceIndexLineChart(CrossHairUICollection crossHairCollection, SRChart smChart)
        {
            // On one-day charts DayChart is forced to false. Other search types keep the value the
            // collection was built with.
            if (_piViewModel.SType == SearchType.OneDay)
            {
                crossHairCollection.DayChart = false;
            }
            smChart.GSChartDiagram.Series.Add(_piViewModel.LSeries);
            smChart.SeriesUICollection.Add(crossHairCollection);
            // With several symbols, DataContext ends up holding the series added last.
            smChart.DataContext = _piViewModel.LSeries;
        }

        /// <summary>
        /// The readout and marker are created first, then the axis is set up, the series filled and
        /// everything attached to the chart. LSeries must be filled before the crosshair collection
        /// is built from it.
        /// </summary>
        public void ConfigureLineChartUI(string symbol)
        {
            //Set Up UI - UI Elements + Initializing Chart
            Canvas cnv = _piViewUICollection[_piViewModel.SType].CnvCrossHair;
            // When the panel is null, no readout or marker is added. When the panel exists, the
            // canvas must exist as well.
            StackPanel sp = _piViewUICollection[_piViewModel.SType].SPCursorPointValue;
            var smChart = _piViewUICollection[_piViewModel.SType].LineChart;
            TextBlock tbDateTime = _piViewUICollection[_piViewModel.SType].DtValue;

            var tb = new TextBlock
            {

                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                Margin = new System.Windows.Thickness
                {
                    Bottom = 0,
                    Left = 5,
                    Right = 0,
                    Top = 0,
                },
                Width = 70,
            };
            // The 5 by 5 marker placed on the crosshair canvas for this symbol.
            var t = new TextBlock
            {
                Background = new SolidColorBrush(System.Windows.Media.Colors.AntiqueWhite),
                Height = 5,
                Width = 5,
            };
            if (sp != null)
            {
                // The colour is chosen from the number of readouts already present, so the first
                // symbol gets GetTextColor(0), the second GetTextColor(1), and so on. That is why
                // the colour is set before the readout is added.
                tb.Foreground = SMChartConfigure.GetTextColor(sp.Children.Count);
                sp.Children.Add(tb);
                cnv.Children.Add(t);
            }
            // Line chart axes for DateRange are likewise rebuilt with the current duration on each
            // configuration.
            if (_piViewModel.SType == SearchType.DateRange)
            {
                SRChartAxisConfiguration.InitializeDateTimeChartSeries(smChart, SMChartConfigure.SearchTypeToAxisFormatConverter(SearchType.DateRange), false, _chartTitle, _piViewModel.DateRangeDuration.Days);
            }

            FillLineChartSeries(symbol, (_piViewModel.SType == SearchType.OneDay));

            // Links the series, readout, marker, symbol and shared date readout so the crosshair
            // can update them together.
            var ch = new CrossHairUICollection(_piViewModel.LSeries, tb, t, symbol, tbDateTime, true, false);
            PopulatePriceIndexLineChart(ch, smChart);
        }

        /// <summary>
        /// Sets up the axes of every search type except DateRange, whose axes depend on the chosen
        /// duration and are set when its charts are filled. OneDay uses the custom day setup; all
        /// other types use date-time axes with 0 as the last argument.
        /// </summary>
        public void InitializeChartSeries()
        {
            //Configure UI - Charts Setting
            foreach (KeyValuePair<SearchType, PriceIndexUICollection> uiType in _piViewUICollection)
            {
                if (uiType.Key == SearchType.DateRange) continue;
                if (uiType.Key == SearchType.OneDay)
                {
                    SRChartAxisConfiguration.InitializeCustomDayChartSeries(uiType.Value.AreaChart, SMChartConfigure.SearchTypeToAxisFormatConverter(uiType.Key), true, _chartTitle);
                    SRChartAxisConfiguration.InitializeCustomDayChartSeries(uiType.Value.LineChart, SMChartConfigure.SearchTypeToAxisFormatConverter(uiType.Key), false, _chartTitle);
                }
                else
                {
                    SRChartAxisConfiguration.InitializeDateTimeChartSeries(uiType.Value.AreaChart, SMChartConfigure.SearchTypeToAxisFormatConverter(uiType.Key), true, _chartTitle, 0);
                    SRChartAxisConfiguration.InitializeDateTimeChartSeries(uiType.Value.LineChart, SMChartConfigure.SearchTypeToAxisFormatConverter(uiType.Key), false, _chartTitle, 0);
                }
            }
        }
    }
}
