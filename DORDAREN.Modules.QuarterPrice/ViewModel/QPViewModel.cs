/*
 * Tracks the symbol chosen elsewhere in the application and asks QPService to fill one quarter
 * record for it, which the view charts. It listens on the event aggregator for symbol changes and
 * for application closing, both delivered on the UI thread. Unsubscribing happens once, either on
 * application close or through ViewUnloadCommand, after which Dispose is called.
 */
using System;
using System.Windows.Input;
using DORDAREN.Modules.QuarterPrice.Service;
using Microsoft.Practices.Prism.Events;
using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.StockRecord;

namespace DORDAREN.Modules.QuarterPrice.ViewModel
{
    public class QPViewModel : ViewModelManager
    {
        #region private fields

        private readonly QPService _qpService;
        private readonly SubscriptionToken _subsToken;
        private readonly SubscriptionToken _appCloseToken;

        private string _symbol;
        private ICommand _viewUnloadCommand;
        private bool _isDisposed;
        #endregion

        #region public actions
        public Action CompanySelectionChanged;
        public Action StockRecordUpdateEvent;
        #endregion

        #region public properties

        public string Symbol {
            get { return _symbol; }
            set { PropertyValueChange("Symbol",ref _symbol, value); }
        }

        public ICommand ViewUnloadCommand
        {
            // Created lazily once. Executing it ignores the command parameter and runs
            // DisposeLocal.
            get { return _viewUnloadCommand ?? (_viewUnloadCommand = new ActionCommandBase(s => DisposeLocal())); }
        }

        /// <summary>
        /// Created once and reused for every symbol, so each load overwrites the same object the
        /// view's chart is bound to.
        /// </summary>
        public SRQuarterDataModel CompanyQuarterRecord;
        #endregion

        public QPViewModel()
        {
            _qpService = new QPService();
            CompanyQuarterRecord = new SRQuarterDataModel();
            _appCloseToken = EventAggregator.GetEvent<ApplicationClosingEvent>().Subscribe(OnAppClose, ThreadOption.UIThread);
            // The true argument keeps a strong reference to the handler until it is unsubscribed.
            // The filter drops events whose SelectedSymbol is null or empty, so the Trim in the
            // handler never sees null.
            _subsToken = EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Subscribe(OnCompanySelectionChanged, ThreadOption.UIThread,
                                                                                           true,
                                                                                            symb =>
                                                                                            !string.IsNullOrEmpty(symb.SelectedSymbol));
        }

        void OnCompanySelectionChanged(ItemAddRemoveEventParam para)
        {
            // Trimmed so that a padded value such as " ABC " is looked up as "ABC".
            Symbol = para.SelectedSymbol.Trim();
            _qpService.GetQuarterData(Symbol, CompanyQuarterRecord);
        }

        void OnAppClose(bool close)
        {
            DisposeLocal();
        }

        void DisposeLocal()
        {
            // The flag makes later calls, such as unload followed by application close, do
            // nothing, so each token is unsubscribed and Dispose runs only once.
            if (!_isDisposed)
            {
                _isDisposed = true;
                EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Unsubscribe(_subsToken);
                EventAggregator.GetEvent<ApplicationClosingEvent>().Unsubscribe(_appCloseToken);
                Dispose();
            }
        }
    }
}
