/*
 * Code-behind for a price-index chart view that owns its view model and routes button and combo
 * box events to it. The constructor builds a map from each SearchType to that mode's charts,
 * crosshair canvas and value panel. The chart helper receives this map, and the export handler
 * looks up the entry for the view model's current SType. The Add/Del button toggles whether the
 * selected symbol is plotted, and the combo box handler sets the button's label with the same
 * membership test, so the label names the action a click will take.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
using GARVILIX.Infrastructure.Controls.Chart;
using DORDAREN.Modules.Summary.Util;
using DORDAREN.Modules.Summary.ViewModels;


namespace DORDAREN.Modules.Summary.Views
{
    /// <summary>
    /// Interaction logic for SMPriceIndexView.xaml
    /// </summary>
    public partial class SMPriceIndexView : UserControl
    {
        #region "Constructors"

        /// <summary>
        /// Initializes a new instance of the SMPriceIndexView class.
        /// </summary>
        public SMPriceIndexView()
        {
            // This must run first, because FillUICollection reads named XAML elements such as
            // dayChartPI, and InitializeComponent is what assigns them.
            InitializeComponent();

            _viewModel = new SMPriceIndexViewModel();
            // The view model is set as the DataContext, so the XAML bindings and the handlers
            // below work on the same instance held in _viewModel.
            DataContext = _viewModel;

            FillUICollection();

            // The helper receives the filled map, so FillUICollection has to run before this line.
            // The helper is kept only in this local variable.
            var viewHelper = new PriceIndexViewHelper(_viewModel, _piViewUICollection);
            viewHelper.InitializeChartSeries();   
        }

        #endregion

        #region "Attributes"

        private readonly SMPriceIndexViewModel _viewModel;
        private Dictionary<SearchType, PriceIndexUICollection> _piViewUICollection;

        #endregion

        private void btnExport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // This exports the line chart of the mode currently selected in the view model. An
            // SType other than the four keys added in FillUICollection throws
            // KeyNotFoundException.
            var chartExport = new SRChartExport(_piViewUICollection[_viewModel.SType].LineChart);
            // The second argument is the clicked button's name with its first three characters
            // dropped, so a Button named btnAbc passes "Abc". The sender must be a Button whose
            // name has at least three characters.
            chartExport.ExportChart((System.Windows.DataTemplate)Resources["ChartData"], (sender as Button).Name.Substring(3));
        }

        private void FillUICollection()
        {
            // Each display mode gets its own area chart, line chart, crosshair canvas and value
            // panel, but all four entries share the single DateValue element.
            _piViewUICollection = new Dictionary<SearchType, PriceIndexUICollection>
                                  {
                                      {
                                          SearchType.OneDay,
                                          new PriceIndexUICollection
                                          {
                                              AreaChart = dayAreaChartPI,
                                              LineChart = dayChartPI,
                                              CnvCrossHair = dayCanvasCursorPI,
                                              SPCursorPointValue = spDayShowDataPI,
                                              DtValue = DateValue
                                          }
                                      },
                                      {
                                          SearchType.OneMonth,
                                          new PriceIndexUICollection
                                          {
                                              AreaChart = monthAreaChartPI,
                                              LineChart = monthChartPI,
                                              CnvCrossHair = monthCanvasCursorPI,
                                              SPCursorPointValue = spMonthShowDataPI,
                                              DtValue = DateValue
                                          }
                                      },
                                      {
                                          SearchType.OneYear,
                                          new PriceIndexUICollection
                                          {
                                              AreaChart = yearAreaChartPI,
                                              LineChart = yearChartPI,
                                              CnvCrossHair = yearCanvasCursorPI,
                                              SPCursorPointValue = spYearShowDataPI,
                                              DtValue = DateValue
                                          }
                                      },
                                      {
                                          SearchType.DateRange,
                                          new PriceIndexUICollection
                                          {
                                              AreaChart = dateRangeAreaChartPI,
                                              LineChart = dateRangeChartPI,
                                              CnvCrossHair = dateRangeCanvasCursorPI,
                                              SPCursorPointValue = spDateRangeShowDataPI,
                                              DtValue = DateValue
                                          }
                                      }
                                  };
        }

        private void btnAddDel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //if an additional symbol or the main symbol exists in event of 'Del' removing
            //else the symbol will be added

            if (SymbolListCombo.SelectedItem == null) return;
            // Symbols are compared after Trim using case-sensitive string equality, so " ABC"
            // matches "ABC" but "abc" does not.
            if (_viewModel.AllAddedSymbols.Exists(s=>s.Equals(SymbolListCombo.SelectedItem.ToString().Trim())) || _viewModel.MainSelectedSymbol.Equals(SymbolListCombo.SelectedItem.ToString().Trim()))
            {
                // Removal covers both an added symbol and the main symbol. The label then flips so
                // the next click adds the symbol back.
                _viewModel.OnRemoveSeries(new ItemAddRemoveEventParam { SelectedSymbol = SymbolListCombo.SelectedItem.ToString().Trim() });
                btnAddDel.Content = "Add";
            }
            else
            {
                // Any other symbol is added as an extra series, and the label flips so the next
                // click removes it.
                _viewModel.OnAddCompany(new ItemAddRemoveEventParam { SelectedSymbol = SymbolListCombo.SelectedItem.ToString().Trim() });
                btnAddDel.Content = "Del";
            }
        }

        private void SymbolListCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The main symbol also shows "Del", and the click handler removes it as well.
            if (_viewModel.AllAddedSymbols.Exists(s => s.Equals(SymbolListCombo.SelectedItem.ToString().Trim())) || _viewModel.MainSelectedSymbol.Equals(SymbolListCombo.SelectedItem.ToString().Trim()))
            {
                // This uses the same test as btnAddDel_Click, so the label shown matches the
                // branch that a click on btnAddDel will take.
                btnAddDel.Content = "Del";
            }
            else
                btnAddDel.Content = "Add";
        }
    }
}
