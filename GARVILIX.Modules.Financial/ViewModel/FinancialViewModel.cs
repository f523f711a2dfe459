/*
 * Keeps the selected symbol and its loaded price records for the financial view. A selection event
 * from the event aggregator trims the symbol, clears the old records and asks the service for the
 * last 30 days, and a finished load that still matches becomes DataObject before the presenter's
 * callback runs. Closing the application drops both subscriptions and disposes, while the unload
 * command only disposes; either way Dispose runs at most once.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.Practices.Prism.Events;
using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.Summary;
using GARVILIX.Modules.Financial.Service;

namespace GARVILIX.Modules.Financial.ViewModel
{
    public class FinancialViewModel : ViewModelManager
    {
        private ICommand _viewUnloadCommand;
        private bool _isDisposed;

        #region property
        private ObservableCollection<StockHistoryRecordModel> _dataObject;
        private String _symbol;

        private readonly SubscriptionToken _selectionChangedToken;
        private readonly SubscriptionToken _appCloseToken;

        private readonly FinancialService _scService;
        /// <summary>
        /// The presenter sets this and it runs only after a load whose symbol is still the current
        /// one.
        /// </summary>
        public Action CompanySelectionChanged;

        public ObservableCollection<StockHistoryRecordModel> DataObject
        {
            get { return _dataObject; }
            set
            {
                PropertyValueChange("DataObject",
                                    ref _dataObject,
                                    value);
            }
        }
        public String Symbol
        {
            get { return _symbol; }
            set
            {
                PropertyValueChange("Symbol",
                                    ref _symbol,
                                    value);
            }
        }

        public ICommand ViewUnloadCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                return _viewUnloadCommand ??
                       (_viewUnloadCommand = new ActionCommandBase(unused => DisposeLocal()));
            }
        }
        #endregion

        #region constructor
        public FinancialViewModel()
        {
            _dataObject = new ObservableCollection<StockHistoryRecordModel>();
            _isDisposed = false;
            _scService = new FinancialService();

            // With keepSubscriberReferenceAlive set to true, the aggregator holds this view model
            // strongly until the token is unsubscribed. The filter drops events whose symbol is
            // null or empty, which also keeps Trim below from seeing null.
            _selectionChangedToken = EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Subscribe(OnMainCompanySelectionChanged, ThreadOption.UIThread, true, (symb) =>
                !string.IsNullOrEmpty(symb.SelectedSymbol));
           
            // This subscription uses the default weak reference, unlike the selection subscription
            // above.
            _appCloseToken = EventAggregator.GetEvent<ApplicationClosingEvent>().Subscribe(OnAppClose, ThreadOption.UIThread);
            
        }
        #endregion

        public void OnMainCompanySelectionChanged(ItemAddRemoveEventParam para)
        {
            Symbol = para.SelectedSymbol.Trim();
            // The previous company's records are dropped before the load starts.
            if(DataObject != null)
                DataObject.Clear();

            // Asks for the last 30 days into a collection of this load's own, which becomes
            // DataObject when loading ends if no later selection came; the presenter's callback
            // then copies DataObject into the chart.
            var symbol = Symbol;
            var records = new ObservableCollection<StockHistoryRecordModel>();
            _scService.GetSummaryDataFromService(Symbol, DateTime.Now.AddDays(-30), DateTime.Now, records, () =>
            {
                // If A is selected and then B, and A's load finishes after Symbol became B, A's
                // records are discarded here.
                if (symbol != Symbol) return;
                DataObject = records;
                if (CompanySelectionChanged != null) CompanySelectionChanged();
            });

        }

       

        private void OnAppClose(bool close)
        {
            // These unsubscribes release the strong reference taken for the selection event, and
            // the unload command path does not perform them.
            EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Unsubscribe(_selectionChangedToken);
            EventAggregator.GetEvent<ApplicationClosingEvent>().Unsubscribe(_appCloseToken);
            DisposeLocal();
        }

        private void DisposeLocal()
        {
            // The flag makes repeated unload or close calls reach Dispose only once.
            if (!_isDisposed)
            {
                _isDisposed = true;
                Dispose();
            }
        }


    }
}
