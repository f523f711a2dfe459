namespace GARVILIX.Modules.Summary.Views
{
  using System.Collections.Generic;
  using System.Windows.Controls;

  using GARVILIX.Infrastructure.Controls.Chart;
  using GARVILIX.Modules.Summary.Util;
  using DORDAREN.Modules.Summary.ViewModels;
  using GARVILIX.Modules.Summary.ViewModels;

  /// <summary>
  /// <para> SummaryView
  /// </para>
  /// <para> Provides the user interface for market summary.
  /// </para>
  /// </summary>
  public partial class SummaryView : UserControl
  {
    /// <summary>
    ///   The _view model.
    /// </summary>
    private readonly SummaryViewModel _viewModel;

    /// <summary>
    ///   The _pi view ui collection.
    /// </summary>
    private Dictionary<SearchType, SummaryViewUICollection> _piViewUICollection;

    /// <summary>
    /// Initializes a new instance of the <see cref="SummaryView"/> class.
    /// </summary>
    public SummaryView()
    {
      // Must run first: the named chart, canvas and panel fields stay null until the XAML is
      // loaded.
      this.InitializeComponent();

      this._viewModel = new SummaryViewModel();
      this.DataContext = this._viewModel;

      // The presenter reads this dictionary when built, so it has to be filled before the
      // presenter is created.
      this.FillUICollection();
      var summaryViewPresenter = new SummaryViewPresenter(this._viewModel, this._piViewUICollection);
      summaryViewPresenter.InitializeChartSeries();
    }

    /// <summary>
    /// Exports the current line chart in the format named by the clicked button.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void BtnExport_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // Exports only the line chart belonging to the current search type; the area chart is not
      // included.
      var chartExport = new SRChartExport(this._piViewUICollection[this._viewModel.SType].LineChart);
      // The format comes from the button name minus its "btn" prefix, so "btnExcel" gives "Excel";
      // renaming a button changes the format passed.
      chartExport.ExportChart(
        (System.Windows.DataTemplate)this.Resources["ChartData"], ((Button)sender).Name.Substring(3));
    }

    /// <summary>
    /// The fill ui collection.
    /// </summary>
    private void FillUICollection()
    {
      // Every search type needs an entry here, or lookups by the view model's current type throw;
      // all entries share one date text block.
      this._piViewUICollection = new Dictionary<SearchType, SummaryViewUICollection>
        {
            { SearchType.OneDay, new SummaryViewUICollection { AreaChart = this.dayAreaChartPI, LineChart = this.dayChartPI, CnvCrossHair = this.dayCanvasCursorPI, SPCursorPointValue = this.spDayShowDataPI, DtValue = this.DateValue } },
            { SearchType.OneMonth, new SummaryViewUICollection { AreaChart = this.monthAreaChartPI, LineChart = this.monthChartPI, CnvCrossHair = this.monthCanvasCursorPI, SPCursorPointValue = this.spMonthShowDataPI, DtValue = this.DateValue } },
            { SearchType.OneYear, new SummaryViewUICollection { AreaChart = this.yearAreaChartPI, LineChart = this.yearChartPI, CnvCrossHair = this.yearCanvasCursorPI, SPCursorPointValue = this.spYearShowDataPI, DtValue = this.DateValue } },
            { SearchType.DateRange, new SummaryViewUICollection { AreaChart = this.dateRangeAreaChartPI, LineChart = this.dateRangeChartPI, CnvCrossHair = this.dateRangeCanvasCursorPI, SPCursorPointValue = this.spDateRangeShowDataPI, DtValue = this.DateValue } },
            { SearchType.Current, new SummaryViewUICollection { AreaChart = this.currentAreaChartPI, LineChart = this.currentChartPI, CnvCrossHair = this.currentCursorPI, SPCursorPointValue = this.spCurrentPI, DtValue = this.DateValue } }
        };
    }

    /// <summary>
    /// The btn add del_ click.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void BtnAddDel_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // Toggles: removes the selected symbol if already added or the main symbol, otherwise adds
      // it. Does nothing if nothing is selected in the combo.
      if (this.SymbolListCombo.SelectedItem == null) return;
      if (this._viewModel.AllAddedSymbols.Exists(s => s.Equals(this.SymbolListCombo.SelectedItem.ToString().Trim())) || this._viewModel.MainSelectedSymbol.Equals(this.SymbolListCombo.SelectedItem.ToString().Trim()))
      {
        this._viewModel.OnRemoveSeries(
          new GARVILIX.Infrastructure.CompositeEvents.EventParameters.ItemAddRemoveEventParam
            {
              SelectedSymbol = this.SymbolListCombo.SelectedItem.ToString().Trim()
            });

        // The button label changes right away, without waiting on the view model's result.
        this.btnAddDel.Content = "Add";
      }
      else
      {
        this._viewModel.OnAddCompany(
          new GARVILIX.Infrastructure.CompositeEvents.EventParameters.ItemAddRemoveEventParam
            {
              SelectedSymbol = this.SymbolListCombo.SelectedItem.ToString().Trim()
            });

        this.btnAddDel.Content = "Del";
      }
    }

    /// <summary>
    /// The symbol list combo_ selection changed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void SymbolListCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Also shows "Del" for the main symbol, which the click handler then removes.
      if (this._viewModel.AllAddedSymbols.Exists(s => s.Equals(this.SymbolListCombo.SelectedItem.ToString().Trim())) || this._viewModel.MainSelectedSymbol.Equals(this.SymbolListCombo.SelectedItem.ToString().Trim()))
      {
        this.btnAddDel.Content = "Del";
      }
      else
      {
        this.btnAddDel.Content = "Add";
      }
    }
  }
}
