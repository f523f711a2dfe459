using DevExpress.Xpf.Charts;
using Microsoft.Practices.Prism.Events;
using Unity;
using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Logging;
using GARVILIX.Infrastructure.Model.Summary;
using GARVILIX.Modules.Summary.Service;
using DORDAREN.Modules.Summary.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Input;

namespace GARVILIX.Modules.Summary.ViewModels
{
    /// <summary>
    /// this method manages all the feature related to summary data collections
    /// </summary>
    public class SummaryViewModel : ViewModelManager
    {
        #region __PublicProperty
        /// <summary>
        /// Symbols added for comparison, kept in the order they were added. The List allows
        /// duplicates, so adding a symbol twice keeps two entries, and each Remove takes out one.
        /// </summary>
        public List<string> AllAddedSymbols;

        /// <summary>
        /// The default range runs from three months before construction up to the moment of
        /// construction. DateRangeDuration stays zero until a DateRange fetch completes.
        /// </summary>
        private DateTime _lwDate = System.DateTime.Now.AddMonths(-3);
        private DateTime _upDate = System.DateTime.Now;

        /// <summary>
        /// DateTime(1,1,1) is DateTime.MinValue. Unless LwDate or UpDate is set to that value, the
        /// first DateRange search sees a change and refetches every symbol.
        /// </summary>
        private DateTime _prevLwDate = new DateTime(1, 1, 1);
        private DateTime _prevUpDate = new DateTime(1, 1, 1);

        private TimeSpan _dateRangeDuration;
        private SearchType _sType;

        private readonly SummaryService _summaryService;

        private ObservableCollection<StockHistoryRecordModel> _piDataRecords;
        private ObservableCollection<SPriceChangeModel> _piCurrentDataRecords;

        /// <summary>
        /// chart line series
        /// </summary>
        private LineSeries2D _lineSeries2D;

        /// <summary>
        /// chart area series
        /// </summary>
        private AreaSeries2D _areaSeries2D;

        /// <summary>
        /// chart area series
        /// </summary>
        private AreaSeries2D _cAreaSeries2D;
        /// <summary>
        /// chart current sp series collection
        /// </summary>
        private Dictionary<string, LineSeries2D> _currentLineSeries2D;

        /// <summary>
        /// token to release prism event subscription
        /// </summary>
        private readonly SubscriptionToken _primaryItemSelectionChangedToken;

        /// <summary>
        /// this holds symbol collection which gets updated once the days range is selected
        /// </summary>
        private readonly List<string> _currentDayRecordSymbols;

        /// <summary>
        /// this holds symbol collection which gets updated once the month range is selected
        /// </summary>
        private readonly List<string> _currentMonthRecordSymbols;

        /// <summary>
        /// this holds symbol collection which gets updated once the year range is selected
        /// </summary>
        private readonly List<string> _currentYearRecordSymbols;

        /// <summary>
        /// this holds symbol collection which gets updated once the date range is selected
        /// </summary>
        private readonly List<string> _currentDateRangeRecordSymbols;

        /// <summary>
        /// this holds symbol collection which gets updated once the current records are selected
        /// </summary>
        private readonly List<string> _currentRecordSymbols;


        /// <summary>
        /// holds command instance for timerange button (one day etc) command
        /// </summary>
        private ICommand _sTypeCommand;

        /// <summary>
        /// holds token used for app closing event
        /// </summary>
        private readonly SubscriptionToken _appCloseToken;

        /// <summary>
        /// holds unload command instance 
        /// </summary>
        private ICommand _viewUnloadCommand;

        /// <summary>
        /// _isDisposed flag 
        /// </summary>
        private bool _isDisposed;
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public SummaryViewModel()
        {
            _summaryService = new SummaryService();

            PIDataRecords = new ObservableCollection<StockHistoryRecordModel>();
            PICurrentDataRecords = new ObservableCollection<SPriceChangeModel>();
            // Each per-range list records a symbol once its fetch for that range completes.
            // DecideWhetherToFetchData skips the symbols already listed.
            AllAddedSymbols = new List<string>();
            _currentDayRecordSymbols = new List<string>();
            _currentMonthRecordSymbols = new List<string>();
            _currentYearRecordSymbols = new List<string>();
            _currentDateRangeRecordSymbols = new List<string>();
            _currentRecordSymbols = new List<string>();
            _lineSeries2D = new LineSeries2D();
            _areaSeries2D = new AreaSeries2D();
            _currentLineSeries2D = new Dictionary<string, LineSeries2D>();
            _isDisposed = false;


            _symbolList = new List<string>();

            //Subscribe prism event to pass the data
            _primaryItemSelectionChangedToken =
                    EventAggregator.GetEvent<SymbolSelectionChangedEvent>()
                    .Subscribe(OnMainCompanySelectionChanged, ThreadOption.UIThread, true,
                    (eventParams) => !String.IsNullOrEmpty(eventParams.SelectedSymbol));

            // The selection subscription above keeps a strong reference, runs on the UI thread and
            // ignores empty symbols. Both tokens are released in OnAppClose.
            _appCloseToken = EventAggregator.GetEvent<ApplicationClosingEvent>()
                           .Subscribe(OnAppClose, ThreadOption.UIThread);
            // These defaults apply until the first selection event replaces the main symbol.
            MainSelectedSymbol = "HPQ";
            SType = SearchType.OneMonth;
            SymbolList = ExchangeSymbol.Symbols;
        }

        #region __PublicCommands
#pragma warning disable 1591
        public ICommand STypeCommand
        {
            // Created on first access and reused. Executing it reads SType, not the command
            // parameter.
            get { return _sTypeCommand ?? (_sTypeCommand = new ActionCommandBase(TryGetDataOnSelectionChange, OnSearchTypeCanExecute)); }
        }

        public ICommand ViewUnloadCommand
        {
            // Unload and application close both go through DisposeLocal, so Dispose runs once.
            get { return _viewUnloadCommand ?? (_viewUnloadCommand = new ActionCommandBase(a => DisposeLocal())); }
        }

        #endregion
#pragma warning restore 1591

        #region __PublicProperties

        public ObservableCollection<StockHistoryRecordModel> PIDataRecords
        {
            get { return _piDataRecords; }
            set { PropertyValueChange<ObservableCollection<StockHistoryRecordModel>>("PIDataRecords", ref _piDataRecords, value); }
        }

        public ObservableCollection<SPriceChangeModel> PICurrentDataRecords
        {
            get { return _piCurrentDataRecords; }
            set { PropertyValueChange<ObservableCollection<SPriceChangeModel>>("PICurrentDataRecords", ref _piCurrentDataRecords, value); }
        }

        public TimeSpan DateRangeDuration
        {
            get { return _dateRangeDuration; }
            set { PropertyValueChange("DateRangeDuration", ref _dateRangeDuration, value); }
        }

        public LineSeries2D LSeries
        {
            get { return _lineSeries2D; }
            set { PropertyValueChange("LSeries", ref _lineSeries2D, value); }
        }

        public AreaSeries2D ASeries
        {
            get { return _areaSeries2D; }
            set { PropertyValueChange("ASeries", ref _areaSeries2D, value); }
        }

        public AreaSeries2D CASeries
        {
            get { return _cAreaSeries2D; }
            set { PropertyValueChange("CASeries", ref _cAreaSeries2D, value); }
        }

        /// <summary>
        /// Gets or sets sp series
        /// </summary>
        public Dictionary<string, LineSeries2D> CLineSeries
        {
            get
            {
                return _currentLineSeries2D;
            }

            set
            {
                PropertyValueChange("CLineSeries", ref _currentLineSeries2D, value);
            }
        }

        /// <summary>
        /// sarch type one month, one year etc.
        /// </summary>
        public SearchType SType
        {
            get { return _sType; }
            set { PropertyValueChange("SType", ref _sType, value); }
        }



        /// <summary>
        /// gets or sets last added symbol 
        /// </summary>
        public string LastAddedSymbol;

        public string MainSelectedSymbol = string.Empty;

        #endregion

        #region __EventsHandlerMethod

        /// <summary>
        /// gets or sets the lower date of the selected date range
        /// </summary>
        public DateTime LwDate
        {
            get { return _lwDate; }
            set { PropertyValueChange("LwDate", ref _lwDate, value); }
        }

        /// <summary>
        /// gets or sets the upper date of the selected date range
        /// </summary>
        public DateTime UpDate
        {
            get { return _upDate; }
            set { PropertyValueChange("UpDate", ref _upDate, value); }
        }



        public List<string> SymbolList
        {
            get { return _symbolList; }
            set { PropertyValueChange("SymbolList", ref _symbolList, value); }
        }

        #endregion

        /// <summary>
        /// Event to handle the main company selection changed event. This works on call back so that need from firing 3 services for Date, Current and Time serires is fulfilled
        /// </summary>
        /// <param name="para"></param>
        public void OnMainCompanySelectionChanged(ItemAddRemoveEventParam para)
        {
            // This also drops every added comparison symbol and every range cache, so the new main
            // symbol starts alone and each range is fetched again.
            ClearSavedRecords();

            MainSelectedSymbol = para.SelectedSymbol;

            GetData(MainSelectedSymbol, () =>
            {
                // execute this only when data is loaded
                if (PIDataRecords != null && PICurrentDataRecords != null)
                {
                    // True marks a change of the main symbol, as opposed to an added one.
                    OnItemChanged(true);
                }
            });
        }

        /// <summary>
        /// Event to handle symbol chart series add event
        /// </summary>
        /// <param name="para"></param>
        public void OnAddCompany(ItemAddRemoveEventParam para)
        {
            // Both collections are emptied so the fetch for the new symbol starts from empty.
            PIDataRecords.Clear();
            PICurrentDataRecords.Clear();
            LastAddedSymbol = para.SelectedSymbol;

            AllAddedSymbols.Add(LastAddedSymbol);


            GetData(string.Format(CultureInfo.CurrentCulture, para.SelectedSymbol), () =>
            {
                // execute this only when data is loaded
                if (PIDataRecords != null && PICurrentDataRecords != null)
                {
                    OnItemChanged(false);
                }
            });



        }


        /// <summary>
        /// Event to handle symbol chart series remove event
        /// </summary>
        /// <param name="para"></param>
        public void OnRemoveSeries(ItemAddRemoveEventParam para)
        {
            // Without a ChartSeriesDeleted handler nothing is removed, and the symbol stays in
            // every list.
            if (ChartSeriesDeleted != null)
            {
                // remove from saved symbols which is used to update the added symbols in date change and user hit search
                AllAddedSymbols.Remove(para.SelectedSymbol.Trim());

                // Falls back to the main symbol once no added symbol remains.
                LastAddedSymbol = AllAddedSymbols.Count > 0 ?
                                AllAddedSymbols[AllAddedSymbols.Count - 1]
                                    : MainSelectedSymbol;

                // update what datarecord symbol gets updated so that its not repeated the next time user want their update
                _currentDateRangeRecordSymbols.Remove(para.SelectedSymbol.Trim());
                // Dropping the symbol from every range cache makes a later re-add fetch again
                // instead of counting as already loaded. Matching uses the trimmed symbol.
                _currentDayRecordSymbols.Remove(para.SelectedSymbol.Trim());
                _currentMonthRecordSymbols.Remove(para.SelectedSymbol.Trim());
                _currentYearRecordSymbols.Remove(para.SelectedSymbol.Trim());
                _currentRecordSymbols.Remove(para.SelectedSymbol.Trim());


                // The handler runs before the entry leaves CLineSeries. Dictionary.Remove on an
                // absent key returns false without throwing.
                ChartSeriesDeleted(para.SelectedSymbol);
                CLineSeries.Remove(para.SelectedSymbol.Trim());
            }

        }

        /// <summary>
        /// This method updates data collection of the current graph adding and removing symbols.
        /// </summary>
        /// <param name="srUpdate"></param>
        private void UpdateDataRecord(Dictionary<string, string> srUpdate)
        {
            // An update is kept for the main symbol or any added symbol, matched after trimming,
            // while the stored Symbol keeps the raw value. Each kept update is appended, so the
            // collection grows with every message until the next clear.
            if (PICurrentDataRecords != null &&
                AllAddedSymbols.Contains(srUpdate["Symbol"].Trim()) || MainSelectedSymbol.Equals(srUpdate["Symbol"].Trim()))
            {

                PICurrentDataRecords.Add(new SPriceChangeModel()
                {
                    Symbol = srUpdate["Symbol"],
                    Change = srUpdate["Change"],
                    CurrentValue = srUpdate["CurrentValue"],
                });

                StockRecordUpdateEvent(srUpdate["Symbol"].Trim());
            }
        }

        /// <summary>
        /// One-shot timer. It is created on the first completed Current fetch and is not recreated
        /// afterwards.
        /// </summary>
        private Timer _spUpdateStartTimer;

        private List<string> _symbolList;

        /// <summary>
        /// This method subscribes the bound collection to the streaming feed
        /// </summary>
        private void OnInitializeSpUpdateFeed(object objectState)
        {
            // Called by the timer on a thread-pool thread. Because the timer fires only once, this
            // handler is attached once per instance.
            ConnectServiceBus.RcvMsgAction += UpdateDataRecord;
        }

        /// <summary>
        /// The once which specifies whether user can search or not
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool OnSearchTypeCanExecute(object parameter)
        {
            // Returns true for every parameter. A non-null parameter of another type, such as a
            // string, makes the cast throw InvalidCastException.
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
        /// This triggers the new data to be bound if user wants to view data in different timeframe. If the search is for new symbols
        /// other then existing symbols it fetches both the symbol data, else it fetches only needed data for UI thread
        /// </summary>
        /// <param name="parameter"></param>
        public void TryGetDataOnSelectionChange(object parameter)
        {

            // Return if SR data has not been fetched
            if (PIDataRecords == null) return;

            // Return if no main symbols are selected
            if (string.IsNullOrEmpty(MainSelectedSymbol))
                return;

            // If search type is 1 day and record is not already fetched, fetch it from web
            if (SType == SearchType.OneDay)
            {
                // Each range has its own cache, and only symbols missing from it are fetched.
                DecideWhetherToFetchData(_currentDayRecordSymbols);
            }

            // If search type is 1 month and record is not already fetched, fetch it from web
            if (SType == SearchType.OneMonth)
            {
                DecideWhetherToFetchData(_currentMonthRecordSymbols);
            }

                        // If search type is current and record is not already fetched, fetch it from web
            if (SType == SearchType.Current)
            {
                DecideWhetherToFetchData(_currentRecordSymbols);
            }

            // If search type is 1 year and record is not already fetched, fetch it from web
            if (SType == SearchType.OneYear)
            {
                DecideWhetherToFetchData(_currentYearRecordSymbols);
            }

            // If search type is 1 date range and record is not already fetched, fetch it from web
            if (SType == SearchType.DateRange)
            {
                // If user selected a new date, clear the collection and re-fetch data before updating 
                // this new record range in the graph else directly use the
                // records that are updated before

                if (_prevLwDate != _lwDate || _prevUpDate != _upDate)
                {
                    // Reached only when either bound differs from the last range search. The chart
                    // is reset before any fetch starts, and the new bounds are saved so a repeat
                    // search takes the cached path.
                    OnInitializeChartEvent();
                    _prevLwDate = _lwDate;
                    _prevUpDate = _upDate;
                    // The main symbol is fetched first, then each added symbol in the order added.
                    InitializeGetData(MainSelectedSymbol);

                    foreach (var item in AllAddedSymbols)
                    {
                        InitializeGetData(item);
                    }

                }
                else
                {
                    // Same bounds as last time, so only symbols not yet loaded for them are
                    // fetched.
                    DecideWhetherToFetchData(_currentDateRangeRecordSymbols);
                }
            }
        }

        /// <summary>
        /// Example: with cache {HPQ, MSFT}, main symbol HPQ and added {MSFT, IBM}, only IBM is
        /// fetched. With an empty cache, the main symbol and every added symbol are fetched.
        /// </summary>
        private void DecideWhetherToFetchData(IEnumerable<string> symbolCollection)
        {
            bool isMainSymbolFound = false;

            // A copy, because entries are removed from it while AllAddedSymbols is being
            // enumerated.
            var missingSymbols = AllAddedSymbols.ToList();
            foreach (var symbol in symbolCollection)
            {
                if (symbol.Equals(MainSelectedSymbol)) isMainSymbolFound = true;

                foreach (var item in AllAddedSymbols)
                {
                    if (symbol.Equals(item))
                        missingSymbols.Remove(item);
                }


            }
            if (!isMainSymbolFound)
            {
                InitializeGetData(MainSelectedSymbol);
            }

            foreach (var symbol in missingSymbols)
            {
                InitializeGetData(symbol);
            }
        }

        /// <summary>
        /// Both collections are emptied before every fetch. When several symbols are fetched in a
        /// row, each call clears them again.
        /// </summary>
        private void InitializeGetData(string symbol)
        {
            PIDataRecords.Clear();
            PICurrentDataRecords.Clear();

            GetData(symbol, () =>
            {
                // execute this only when data is loaded
                if (PIDataRecords != null && PICurrentDataRecords != null)
                {
                    // The chart handler receives the symbol that was just fetched.
                    OnChangeSearchTypeEvent(symbol);
                }
            });
        }


        /// <summary>
        /// IO call to third party service and exchange data
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="updateUIAction"></param>
        public void GetData(string symbol, Action updateUIAction)
        {
            // Exceptions thrown by the service call are logged and not rethrown, so callers get no
            // error.
            try
            {
                // The range comes from SType at call time. The last lambda adds the symbol to that
                // range's cache once the fetch completes, and unlisted SType values fetch nothing.
                switch (SType)
                {
                    case SearchType.OneYear:
                        // The year argument is one less than the current calendar year.
                        _summaryService.GetRecordOnYear(string.Format(CultureInfo.CurrentCulture, symbol), DateTime.Now.Year - 1, PIDataRecords, updateUIAction, () =>
                        {
                            _currentYearRecordSymbols.Add(symbol);
                        });
                        break;
                    case SearchType.OneMonth:
                        _summaryService.GetRecordOnMonth(string.Format(CultureInfo.CurrentCulture, symbol), PIDataRecords, updateUIAction, () =>
                        {
                            _currentMonthRecordSymbols.Add(symbol);
                        });
                        break;
                    case SearchType.OneDay:
                        _summaryService.GetDayRecord(string.Format(CultureInfo.CurrentCulture, symbol), PIDataRecords, updateUIAction, () =>
                        {
                            _currentDayRecordSymbols.Add(symbol);
                        });
                        break;
                    case SearchType.DateRange:
                        _summaryService.GetRecordOnRange(string.Format(CultureInfo.CurrentCulture, symbol), LwDate, UpDate, PIDataRecords, updateUIAction, () =>
                           {
                               // Example: the default bounds, three months apart, give a duration
                               // of roughly 89 to 92 days.
                               DateRangeDuration = UpDate - LwDate;
                               _currentDateRangeRecordSymbols.Add(symbol);
                           });
                        break;
                    case SearchType.Current:
                        _summaryService.GetCurrentRecord(string.Format(CultureInfo.CurrentCulture, symbol), PICurrentDataRecords, updateUIAction, () =>
                           {
                               _currentRecordSymbols.Add(symbol);

                               // The first completed Current fetch schedules the feed hookup 20000
                               // ms (20 s) later. Timeout.Infinite as the period makes it fire
                               // once.
                               if (_spUpdateStartTimer == null)
                                   _spUpdateStartTimer = new Timer(OnInitializeSpUpdateFeed, null, 20000, Timeout.Infinite);
                           });
                        break;
                    default: break;
                }
            }
            catch (Exception ex)
            {
                SRLogging.LogServiceCommunication("Price Index data fetch", ex);
            }

        }

        /// <summary>
        /// This method raises event when item selection changed
        /// </summary>
        /// <param name="isPrimaryItemChanged"></param>
        public void OnItemChanged(bool isPrimaryItemChanged)
        {
            if (ItemSelectionChanged != null)
            {
                ItemSelectionChanged(isPrimaryItemChanged);
            }
        }

        /// <summary>
        /// This method triggered to update chart view when the search order is changed among timespan
        /// </summary>
        /// <param name="symbol"></param>
        public void OnChangeSearchTypeEvent(string symbol)
        {
            if (ChartSearchTypeChanged != null)
            {
                ChartSearchTypeChanged(symbol);
            }
        }

        /// <summary>
        /// This method triggered to initialize the chart view
        /// </summary>
        public void OnInitializeChartEvent()
        {
            if (ChartInitialized != null)
            {
                ChartInitialized();
            }

        }

        /// <summary>
        /// reset saved symbols
        /// </summary>
        private void ClearSavedRecords()
        {
            PIDataRecords.Clear();
            PICurrentDataRecords.Clear();
            AllAddedSymbols.Clear();

            _currentDayRecordSymbols.Clear();
            _currentMonthRecordSymbols.Clear();
            _currentYearRecordSymbols.Clear();
            _currentDateRangeRecordSymbols.Clear();
            _currentRecordSymbols.Clear();
        }

        private void OnAppClose(bool close)
        {
            // Both subscriptions are released, then the timer is disposed so a feed hookup still
            // pending does not fire after close, and a feed handler already attached is detached.
            EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Unsubscribe(_primaryItemSelectionChangedToken);
            EventAggregator.GetEvent<ApplicationClosingEvent>().Unsubscribe(_appCloseToken);

            if (_spUpdateStartTimer != null)
                _spUpdateStartTimer.Dispose();
            ConnectServiceBus.RcvMsgAction -= UpdateDataRecord;

            DisposeLocal();
        }

        private void DisposeLocal()
        {
            // The flag makes a second call, from unload or close, do nothing.
            if (!_isDisposed)
            {
                _isDisposed = true;
                Dispose();
            }
        }

        #region __CHart_Events

        /// <summary>
        /// Event to be triggered when item selection chnage
        /// </summary>
        public Action<bool> ItemSelectionChanged;

        /// <summary>
        /// Event to be triggered when search type/timespan changed
        /// </summary>
        public Action<string> ChartSearchTypeChanged;

        /// <summary>
        /// Event to be triggered when symbol is removed from chart by user
        /// </summary>
        public Action<string> ChartSeriesDeleted;

        /// <summary>
        /// Event to be triggered when chart is initialized
        /// </summary>
        public Action ChartInitialized;

        /// <summary>
        /// Event to be triggered when realtime streaming data recieved.
        /// </summary>
        public Action<string> StockRecordUpdateEvent;
        #endregion

    }
}
