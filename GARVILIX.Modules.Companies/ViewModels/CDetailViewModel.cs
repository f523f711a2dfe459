/*
 * Keeps the details panel for the selected company up to date. A selection event fetches the
 * company's stored details synchronously on a pool thread and merges them with the prices carried
 * by the event. A one-shot timer later starts a feed whose messages overwrite the live price
 * fields while their symbol matches the current one. The last selected symbol sits in a static
 * field, so every instance compares feed messages against the same value. Application close
 * removes the subscriptions, the timer and the feed handler before disposing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;
using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Model.Company;
using GARVILIX.Modules.Companies.Service;

namespace GARVILIX.Modules.Companies.ViewModels
{
    public class CDetailViewModel : ViewModelManager
    {
        #region Fields

        private static string _symbol;
        private readonly CService _companyService;
        private CompanyDetailsModel _companyModel;
        private readonly Microsoft.Practices.Prism.Events.SubscriptionToken _selectionChangedToken;
        private readonly Microsoft.Practices.Prism.Events.SubscriptionToken _appCloseToken;
        private readonly Timer _spUpdateStartTimer;
        private readonly SynchronizationContext _uiSyncContext;
        public Action<CompanyDynamicDataModel> CDAction;
        private ICommand _viewUnloadCommand;
        private readonly bool _isDisposed;
        private readonly object _selectionLock = new object();

        #endregion

        #region Properties

        public CompanyDetailsModel CompanyModel
        {
            get { return _companyModel; }
            set { PropertyValueChange("CompanyModel", ref _companyModel, value); }
        }

        private CompanyDynamicDataModel _companyDynamicDataModel = new CompanyDynamicDataModel();
        public CompanyDynamicDataModel CompanyDynamicDataModel
        {
            get { return _companyDynamicDataModel; }
            set { PropertyValueChange("CompanyDynamicDataModel", ref _companyDynamicDataModel, value); }
        }

        public ICommand ViewUnloadCommand
        {
            // Built on first read and reused afterwards; running it calls Dispose and ignores the
            // command parameter.
            get { return _viewUnloadCommand ?? (_viewUnloadCommand = new ActionCommandBase(a => Dispose())); }
        }

        #endregion

        #region c'tor

        public CDetailViewModel()
        {
            //Load Company details
            _companyService = new CService();
            _companyModel = new CompanyDetailsModel();
            _isDisposed = false;

            // The true argument keeps a strong reference to this view model, delivery happens on a
            // pool thread, and the filter drops events with an empty symbol before the handler
            // runs.
            _selectionChangedToken = EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Subscribe(
                OnCompanySelectionChanged, Microsoft.Practices.Prism.Events.ThreadOption.BackgroundThread, true,
                eventParams => !string.IsNullOrEmpty(eventParams.SelectedSymbol));

            // This subscription uses the default weak reference, so it alone does not keep the
            // view model alive.
            _appCloseToken = EventAggregator.GetEvent<ApplicationClosingEvent>().Subscribe(
                OnAppClose, Microsoft.Practices.Prism.Events.ThreadOption.BackgroundThread);

            //UI context
            _uiSyncContext = SynchronizationContext.Current;
            // Fires once, 20000 ms after construction because the period is Infinite, on a pool
            // thread; the context captured above is what the feed receives.
            if(_spUpdateStartTimer==null)
                _spUpdateStartTimer = new Timer(OnInitializeSpUpdateFeed, null, 20000, Timeout.Infinite);
        }

        #endregion

        #region Private Methods

        private void OnCompanySelectionChanged(ItemAddRemoveEventParam para)
        {
            if (!string.IsNullOrEmpty(para.SelectedSymbol))
            {
                // Quick selections run on several pool threads; one at a time fills the shared
                // models, so no company's data mixes with another's.
                lock (_selectionLock)
                {
                    // Once the symbol is set, feed messages for the previous company no longer
                    // match and are ignored.
                    _symbol = para.SelectedSymbol;
                    CDAction = UpdateDynamicUIValues;
                    // Fills CompanyModel synchronously on this pool thread before anything is
                    // copied from it.
                    _companyService.GetCompanyDetails(para.SelectedSymbol,CompanyModel);
                    ObjectToObjectConverter.ConvertToBusinessObject(CompanyModel, CompanyDynamicDataModel);
                    // The converter copy runs first so the assignments below take precedence:
                    // price and change come from the grid row that raised the event, while volume
                    // and last-traded time come from the stored details.
                    CompanyDynamicDataModel.Price = para.CurrentPrice;
                    CompanyDynamicDataModel.Change = para.Change;
                    CompanyDynamicDataModel.ChangePercent = para.ChangePercent;
                    CompanyDynamicDataModel.Volume = CompanyModel.Volume;
                    CompanyDynamicDataModel.LastUpdated = CompanyModel.LastTradedTime;

                    UpdateDynamicUIValues(CompanyDynamicDataModel);
                }
            }
        }

        private void ReceiveSRUpdate(Dictionary<string, string> e)
        {
            try
            {
                // Indexing a missing key throws, and the catch below drops the whole message; a
                // message for any other symbol is ignored.
                if (e["Symbol"].Equals(_symbol))
                {
                    CompanyDynamicDataModel.Change = e["Change"];
                    CompanyDynamicDataModel.Price = e["CurrentValue"];
                    CompanyDynamicDataModel.ChangePercent = e["ChangePercent"];
                    CompanyDynamicDataModel.Volume = e["Volumn"];
                    // The value is local time minus 15 minutes, so a message arriving at 10:30
                    // shows 10:15 in short time format.
                    CompanyDynamicDataModel.LastUpdated = DateTime.Now.AddMinutes(-15).ToShortTimeString();

                    UpdateDynamicUIValues(CompanyDynamicDataModel);
                }
            }catch(Exception)
            {
                
            }
        }

        /// <summary>
        /// Retries until ReceiveMsg succeeds. Each failure doubles the wait: 10s, 20s, 40s, 80s,
        /// 160s, then it stays at 160s. The handler is added once, before the first attempt.
        /// </summary>
        private void OnInitializeSpUpdateFeed(object objectState)
        {
            var retryWait = 5 * 1000; //5s
            ConnectServiceBus.RcvMsgAction += ReceiveSRUpdate;
            while (true)
            {
                try
                {
                    ConnectServiceBus.ReceiveMsg(_uiSyncContext);
                }
                catch (Exception)
                {
                    retryWait = retryWait <= 5 * 1000 * 16 ? retryWait * 2 : retryWait;
                    Thread.Sleep(retryWait);
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Removes both subscriptions, the pending timer and the feed handler first, so no
        /// selection, feed start or feed update can arrive after Dispose.
        /// </summary>
        private void OnAppClose(bool close)
        {
            if (!_isDisposed)
            {
                EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Unsubscribe(_selectionChangedToken);
                EventAggregator.GetEvent<ApplicationClosingEvent>().Unsubscribe(_appCloseToken);
                if (_spUpdateStartTimer != null)
                    _spUpdateStartTimer.Dispose();
                ConnectServiceBus.RcvMsgAction -= ReceiveSRUpdate;
                Dispose();
            }
        }
        #endregion
    }
}
