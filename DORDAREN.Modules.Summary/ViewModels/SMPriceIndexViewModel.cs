/*
 * Drives a price index chart that compares a main stock symbol with added symbols over a chosen
 * period. It subscribes to aggregator events for main selection, added and removed symbols, and
 * application close. It fetches records through SummaryService for the current search type and
 * puts each result in PIDataRecords before raising one of its Action fields, so the attached
 * handler can build or remove a series. Per-period symbol lists record what has already loaded, so
 * switching period fetches only what is missing, while a new main selection or a changed date
 * range starts over.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Charts;
using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Interfaces;
using GARVILIX.Infrastructure.Logging;
using GARVILIX.Infrastructure.Model.Summary;
using DORDAREN.Modules.Summary.Service;
using DORDAREN.Modules.Summary.Util;

namespace DORDAREN.Modules.Summary.ViewModels
{
    /// <summary>
    /// Period choices for the chart; Current and Year match no branch in this view model and fetch
    /// nothing.
    /// </summary>
    public enum SearchType
    {
        OneDay = 1,
        OneMonth,
        OneYear,
        DateRange,
        Current,
        Year
    }

    public class SMPriceIndexViewModel : ViewModelManager
    {
        /// <summary>
        /// Symbols added beside the main one, in order of addition; after a removal, the last entry
        /// becomes LastAddedSymbol.
        /// </summary>
        public List<string> AllAddedSymbols;
        /// <summary>
        /// Date range bounds, defaulting to the last three months up to now.
        /// </summary>
        private DateTime _lwDate = DateTime.Now.AddMonths(-3);
        private DateTime _upDate = DateTime.Now;
        /// <summary>
        /// Bounds used by the last date-range fetch; they start at year 1, so the first DateRange
        /// request always counts as changed.
        /// </summary>
        private DateTime _prevLwDate = new DateTime(1, 1, 1);
        private DateTime _prevUpDate = new DateTime(1, 1, 1);
        private TimeSpan _dateRangeDuration;
        private SearchType _sType;
        public string MainSelectedSymbol = string.Empty;
        private readonly SummaryService _summaryService;
        private ObservableCollection<StockHistoryRecordModel> _piDataRecords;
        private LineSeries2D _lineSeries2D;
        private AreaSeries2D _areaSeries2D;
        private readonly Microsoft.Practices.Prism.Events.SubscriptionToken
            _primaryItemSelectionChangedToken;

        private readonly Microsoft.Practices.Prism.Events.SubscriptionToken
            _addedItemSelectionChangedToken;

        private readonly Microsoft.Practices.Prism.Events.SubscriptionToken
            _removeSeriesToken;

        /// <summary>
        /// Symbols whose data for each period has been delivered, so a return to that period skips
        /// them; a new main selection empties all four.
        /// </summary>
        private readonly List<string> _currentDayRecordSymbols;
        private readonly List<string> _currentMonthRecordSymbols;
        private readonly List<string> _currentYearRecordSymbols;
        private readonly List<string> _currentDateRangeRecordSymbols;
        private ICommand _sTypeCommand;
        private ICommand _viewLoadCommand;
        private readonly Microsoft.Practices.Prism.Events.SubscriptionToken
            _appCloseToken;

        private ICommand _viewUnloadCommand;
        private bool _isDisposed;
        private List<string> _symbolList;

        public SMPriceIndexViewModel()
        {
            _summaryService = new SummaryService();
            PIDataRecords = new ObservableCollection<StockHistoryRecordModel>();
            AllAddedSymbols = new List<string>();
            _currentDayRecordSymbols = new List<string>();
            _currentMonthRecordSymbols = new List<string>();
            _currentYearRecordSymbols = new List<string>();
            _currentDateRangeRecordSymbols = new List<string>();
            _lineSeries2D = new LineSeries2D();
            _areaSeries2D = new AreaSeries2D();
            _isDisposed = false;
            _symbolList = new List<string>();

            // Each subscription delivers on the UI thread, keeps this instance alive through a
            // strong reference, and drops events whose symbol is empty; the tokens are released in
            // OnAppClose.
            _primaryItemSelectionChangedToken = EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Subscribe(
                OnMainCompanySelectionChanged,
                Microsoft.Practices.Prism.Events.ThreadOption.UIThread, true,
                eventParams => !string.IsNullOrEmpty(eventParams.SelectedSymbol));

            _addedItemSelectionChangedToken = EventAggregator.GetEvent<AddItemSymbolEvent>().Subscribe(
                OnAddCompany,
                Microsoft.Practices.Prism.Events.ThreadOption.UIThread, true,
                eventParams => !string.IsNullOrEmpty(eventParams.SelectedSymbol));

            _removeSeriesToken = EventAggregator.GetEvent<RemoveItemSymbolEvent>().Subscribe(
                OnRemoveSeries,
                Microsoft.Practices.Prism.Events.ThreadOption.UIThread, true,
                eventParams => !string.IsNullOrEmpty(eventParams.SelectedSymbol));

            _appCloseToken =
                EventAggregator.GetEvent<ApplicationClosingEvent>()
                    .Subscribe(OnAppClose, Microsoft.Practices.Prism.Events.ThreadOption.UIThread);

            // Nothing in this constructor fetches data; records arrive through a selection event,
            // OnViewLoad or STypeCommand.
            MainSelectedSymbol = "ADBE";
            SType = SearchType.OneMonth;
        }

        public ObservableCollection<StockHistoryRecordModel> PIDataRecords
        {
            get { return _piDataRecords; }

            set { PropertyValueChange(LambdaHelper.GetPropertyName(() => PIDataRecords), ref _piDataRecords, value); }
        }

        public TimeSpan DateRangeDuration
        {
            get { return _dateRangeDuration; }

            set
            {
                PropertyValueChange(LambdaHelper.GetPropertyName(() => DateRangeDuration), ref _dateRangeDuration,
                    value);
            }
        }

        public LineSeries2D LSeries
        {
            get { return _lineSeries2D; }

            set { PropertyValueChange(LambdaHelper.GetPropertyName(() => LSeries), ref _lineSeries2D, value); }
        }

        public AreaSeries2D ASeries
        {
            get { return _areaSeries2D; }

            set { PropertyValueChange(LambdaHelper.GetPropertyName(() => ASeries), ref _areaSeries2D, value); }
        }

        public SearchType SType
        {
            get { return _sType; }

            set { PropertyValueChange(LambdaHelper.GetPropertyName(() => SType), ref _sType, value); }
        }

        public ICommand STypeCommand
        {
            // Executing the command ignores its parameter and works from the current SType and
            // date bounds.
            get { return _sTypeCommand ?? (_sTypeCommand = new ActionCommandBase(TryGetDataOnSelectionChange, OnSearchTypeCanExecute)); }
        }

        public ICommand ViewLoadCommand
        {
            get { return _viewLoadCommand ?? (_viewLoadCommand = new ActionCommandBase(OnViewLoad)); }
        }

        public ICommand ViewUnloadCommand
        {
            get
            {
                // Unloading the view disposes through the same guard that application close uses.
                return _viewUnloadCommand ?? (_viewUnloadCommand = new ActionCommandBase(delegate { DisposeLocal(); }));
            }
        }

        public DateTime LwDate
        {
            get { return _lwDate; }

            set { PropertyValueChange(LambdaHelper.GetPropertyName(() => LwDate), ref _lwDate, value); }
        }

        public DateTime UpDate
        {
            get { return _upDate; }

            set { PropertyValueChange(LambdaHelper.GetPropertyName(() => UpDate), ref _upDate, value); }
        }

        public List<string> SymbolList
        {
            get { return _symbolList; }

            set { PropertyValueChange(LambdaHelper.GetPropertyName(() => SymbolList), ref _symbolList, value); }
        }

        /// <summary>
        /// A new main symbol resets everything: added symbols and the per-period loaded lists are
        /// cleared before the fetch. Once records arrive, handlers are told a primary item changed,
        /// and SymbolList takes the event's list.
        /// </summary>
        public void OnMainCompanySelectionChanged(ItemAddRemoveEventParam para)
        {
            ClearSavedRecords();
            MainSelectedSymbol = para.SelectedSymbol;
            LastAddedSymbol = para.SelectedSymbol;

            GetData(LastAddedSymbol, () =>
            {
                if (PIDataRecords != null)
                {
                    OnItemChanged(true);
                }

                SymbolList = para.SymbolList;
            });
        }

        /// <summary>
        /// The added symbol is recorded before its fetch starts. ItemSelectionChanged(false) is
        /// raised once right after the request is issued and once more from the fetch callback
        /// after the new records are in place.
        /// </summary>
        public void OnAddCompany(ItemAddRemoveEventParam para)
        {
            PIDataRecords.Clear();
            LastAddedSymbol = para.SelectedSymbol;
            AllAddedSymbols.Add(LastAddedSymbol);

            GetData(
                string.Format(CultureInfo.CurrentCulture, para.SelectedSymbol),
                () =>
                {
                    if (PIDataRecords != null)
                    {
                        OnItemChanged(false);
                    }
                });

            if (PIDataRecords != null)
            {
                OnItemChanged(false);
            }
        }

        /// <summary>
        /// Nothing happens unless a handler is attached to ChartSeriesDeleted. The symbol is
        /// trimmed before it is removed from every list. For example, with added symbols IBM and
        /// MSFT, removing MSFT makes IBM the LastAddedSymbol, and removing both falls back to the
        /// main symbol.
        /// </summary>
        public void OnRemoveSeries(ItemAddRemoveEventParam para)
        {
            if (ChartSeriesDeleted != null)
            {
                AllAddedSymbols.Remove(para.SelectedSymbol.Trim());
                LastAddedSymbol = AllAddedSymbols.Count > 0
                    ? AllAddedSymbols[AllAddedSymbols.Count - 1]
                    : MainSelectedSymbol;

                _currentDateRangeRecordSymbols.Remove(para.SelectedSymbol.Trim());
                _currentDayRecordSymbols.Remove(para.SelectedSymbol.Trim());
                _currentMonthRecordSymbols.Remove(para.SelectedSymbol.Trim());
                _currentYearRecordSymbols.Remove(para.SelectedSymbol.Trim());

                ChartSeriesDeleted.Invoke(para.SelectedSymbol);
            }
        }

        /// <summary>
        /// On load, the companies view model's current selection, if it is non-empty, is replayed
        /// as a main selection change whose event parameter carries no SymbolList.
        /// </summary>
        public void OnViewLoad(object parameter)
        {
            var comVmInstance =
                CommonServiceLocator.ServiceLocator.Current.TryResolveReference
                    <ICompaniesViewModel>();

            if (!String.IsNullOrEmpty(comVmInstance.SelectedSymbol))
                OnMainCompanySelectionChanged(new ItemAddRemoveEventParam()
                {
                    SelectedSymbol = comVmInstance.SelectedSymbol
                });
        }

        /// <summary>
        /// Every path returns true, so the command can always execute.
        /// </summary>
        public bool OnSearchTypeCanExecute(object parameter)
        {
            if (parameter != null)
            {
                var stype = (SearchType)parameter;

                if (stype == SearchType.DateRange)
                {
                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns early when there is no records collection or no main symbol. For OneDay,
        /// OneMonth and OneYear, only symbols missing from that period's loaded list are fetched.
        /// </summary>
        public void TryGetDataOnSelectionChange(object parameter)
        {
            if (PIDataRecords == null) return;
            if (string.IsNullOrEmpty(MainSelectedSymbol)) return;

            if (SType == SearchType.OneDay)
            {
                DecideWhetherToFetchData(_currentDayRecordSymbols);
            }

            if (SType == SearchType.OneMonth)
            {
                DecideWhetherToFetchData(_currentMonthRecordSymbols);
            }

            if (SType == SearchType.OneYear)
            {
                DecideWhetherToFetchData(_currentYearRecordSymbols);
            }

            if (SType == SearchType.DateRange)
            {
                // A changed date range makes the loaded data stale. The chart is reset through
                // ChartInitialized, the new bounds are remembered, and the main symbol and all
                // added symbols are fetched again.
                var isDateTimeRangeChanged = _prevLwDate != _lwDate || _prevUpDate != _upDate;

                if (isDateTimeRangeChanged)
                {
                    OnInitializeChartEvent();
                    _prevLwDate = _lwDate;
                    _prevUpDate = _upDate;

                    InitializeGetData(MainSelectedSymbol);

                    foreach (var s in AllAddedSymbols)
                    {
                        InitializeGetData(s);
                    }
                }
                else
                {
                    DecideWhetherToFetchData(_currentDateRangeRecordSymbols);
                }
            }
        }

        /// <summary>
        /// Compares the period's loaded list with the main and added symbols. Example: with main
        /// ADBE, added IBM and MSFT, and a loaded list of ADBE and IBM, the primary symbol matches
        /// and MSFT is the only fetch. An empty loaded list fetches all three.
        /// </summary>
        private void DecideWhetherToFetchData(IEnumerable<string> symbolCollection)
        {
            var primaryItem = false;

            var missingSymbols = AllAddedSymbols.ToList();
            foreach (var symbol in symbolCollection)
            {
                if (symbol.Equals(MainSelectedSymbol))
                    primaryItem = true;

                foreach (var a in AllAddedSymbols)
                {
                    if (symbol.Equals(a))
                        missingSymbols.Remove(a);
                }
            }

            if (!primaryItem)
            {
                InitializeGetData(MainSelectedSymbol);
            }

            foreach (var symbol in missingSymbols)
            {
                InitializeGetData(symbol);
            }
        }

        /// <summary>
        /// The record collection is cleared before each symbol's fetch, and holds that symbol's
        /// rows when ChartSearchTypeChanged fires for it.
        /// </summary>
        private void InitializeGetData(string symbol)
        {
            PIDataRecords.Clear();
            GetData(
                symbol,
                () =>
                {
                    if (PIDataRecords != null)
                    {
                        OnChangeSearchTypeEvent(symbol);
                    }
                });
        }

        /// <summary>
        /// The branch is chosen from SType at call time. The last callback marks the symbol as
        /// loaded for that period. OneDay fetches nothing, so its record list never fills.
        /// Exceptions thrown while starting the request are logged and swallowed. Each fetch fills
        /// a collection of its own, which becomes PIDataRecords just before its updateUI runs, so
        /// fetches that overlap do not fill one collection.
        /// </summary>
        public void GetData(string symbol, Action updateUI)
        {
            var records = new ObservableCollection<StockHistoryRecordModel>();
            Action showRecords = () => { PIDataRecords = records; updateUI(); };
            try
            {
                switch (SType)
                {
                    case SearchType.OneYear:
                        // The year passed is the previous calendar year, the same year the yearly
                        // cache refresh uses.
                        _summaryService.GetSummaryDataFromService(
                            string.Format(CultureInfo.CurrentCulture, symbol),
                            DateTime.Now.Year - 1,
                            records,
                            showRecords,
                            () => _currentYearRecordSymbols.Add(symbol)
                            );
                        break;

                    case SearchType.OneMonth:
                        // The month branch passes no dates, only the symbol.
                        _summaryService.GetSummaryDataFromServiceM(
                            string.Format(CultureInfo.CurrentCulture, symbol),
                            records,
                            showRecords,
                            () => _currentMonthRecordSymbols.Add(symbol)
                            );
                        break;

                    case SearchType.OneDay:
                        break;

                    case SearchType.DateRange:
                        _summaryService.GetSummaryDataFromService(
                            string.Format(CultureInfo.CurrentCulture, symbol),
                            LwDate,
                            UpDate,
                            records,
                            showRecords,
                            () =>
                            {
                                // With the default bounds, three months back to now, this comes to
                                // roughly 90 days, 89 to 92 depending on the months.
                                DateRangeDuration = UpDate - LwDate;
                                _currentDateRangeRecordSymbols.Add(symbol);
                            });
                        break;
                }
            }
            catch (Exception ex)
            {
                SRLogging.LogServiceCommunication("Price Index data fetch", ex);
            }
        }

        /// <summary>
        /// Raised only when a date-range change needs the chart cleared before refetching.
        /// </summary>
        public Action ChartInitialized;

        /// <summary>
        /// The argument is true for a new main symbol and false for an added one.
        /// </summary>
        public Action<bool> ItemSelectionChanged;

        public void OnItemChanged(bool isPrimaryItemChanged)
        {
            if (ItemSelectionChanged != null)
            {
                ItemSelectionChanged.Invoke(isPrimaryItemChanged);
            }
        }

        /// <summary>
        /// Receives the symbol whose records now sit in PIDataRecords after a period switch or a
        /// date-range refetch.
        /// </summary>
        public Action<string> ChartSearchTypeChanged;

        public void OnChangeSearchTypeEvent(string symbol)
        {
            if (ChartSearchTypeChanged != null)
            {
                ChartSearchTypeChanged.Invoke(symbol);
            }
        }

        public void OnInitializeChartEvent()
        {
            if (ChartInitialized != null)
            {
                ChartInitialized.Invoke();
            }
        }

        /// <summary>
        /// Receives the untrimmed symbol from the removal event, after the lists have been updated.
        /// </summary>
        public Action<string> ChartSeriesDeleted;

        /// <summary>
        /// The most recently selected or added symbol; after a removal, the last remaining added
        /// symbol or else the main one.
        /// </summary>
        public string LastAddedSymbol;

        /// <summary>
        /// Empties the current collection and every symbol list; MainSelectedSymbol and the
        /// previous date bounds are kept.
        /// </summary>
        private void ClearSavedRecords()
        {
            PIDataRecords.Clear();
            AllAddedSymbols.Clear();
            _currentDayRecordSymbols.Clear();
            _currentMonthRecordSymbols.Clear();
            _currentYearRecordSymbols.Clear();
            _currentDateRangeRecordSymbols.Clear();
        }

        /// <summary>
        /// Releases all four subscriptions, which were taken with strong references, then disposes.
        /// </summary>
        private void OnAppClose(bool close)
        {
            EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Unsubscribe(_primaryItemSelectionChangedToken);
            EventAggregator.GetEvent<AddItemSymbolEvent>().Unsubscribe(_addedItemSelectionChangedToken);
            EventAggregator.GetEvent<RemoveItemSymbolEvent>().Unsubscribe(_removeSeriesToken);
            EventAggregator.GetEvent<ApplicationClosingEvent>().Unsubscribe(_appCloseToken);

            DisposeLocal();
        }

        /// <summary>
        /// The flag makes Dispose run at most once, whether it is reached from view unload or from
        /// application close.
        /// </summary>
        private void DisposeLocal()
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
                Dispose();
            }
        }
    }
}
