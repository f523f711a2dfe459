namespace DORDAREN.Modules.Companies.ViewModels
{
    using System.Diagnostics.Contracts;
    using System.Threading;
    using System.Windows.Input;
    using System;
    using System.Collections.Generic;
    using Microsoft.Practices.Prism.Events;
    using DORDAREN.Modules.Companies.Service;
    using GARVILIX.Infrastructure.CompositeEvents;
    using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
    using GARVILIX.Infrastructure.Helper;
    using GARVILIX.Infrastructure.Model.Company;

    /// <summary>
    /// The CDetailViewModel is the ViewModel for displaying the details of a selected company to the CDetailsView. 
    /// </summary>
    public class CDetailViewModel : ViewModelManager
    {
        private readonly CService _companyService;
        private CompanyDetailsModel _companyModel;
        /// <summary>
        /// Static, so every details view model shares the last selected symbol and filters bus
        /// updates by it.
        /// </summary>
        private static string _symbol;
        private ICommand _viewUnloadCommand;

        /// <summary>
        ///  keeps track of calls to Dispose to set a flag whether the Dispose method has been called already
        /// </summary>
        private readonly bool _isDisposed;

        private readonly SubscriptionToken _selectionChangedToken;
        private readonly SubscriptionToken _appCloseToken;

        private readonly Timer _spUpdateStartTimer;
        private readonly SynchronizationContext _uiSyncContext;

        /// <summary>
        /// the Action which updates the View after companydynamicdatamodel has being bind to the ui
        /// </summary>
        public Action<CompanyDynamicDataModel> CDAction;

        /// <summary>
        /// Gets or sets the company model.
        /// </summary>
        public CompanyDetailsModel CompanyModel
        {
            get
            {
                return _companyModel;
            }

            set
            {
                PropertyValueChange("CompanyModel", ref _companyModel, value);
            }
        }

        /// <summary>
        /// the data model where the dynamic data will be loaded
        /// </summary>
        private CompanyDynamicDataModel _companyDynamicDataModel = new CompanyDynamicDataModel();

        /// <summary>
        /// Gets or sets the company dynamic data model.
        /// </summary>
        public CompanyDynamicDataModel CompanyDynamicDataModel
        {
            get
            {
                return _companyDynamicDataModel;
            }

            set
            {
                PropertyValueChange("CompanyDynamicDataModel", ref _companyDynamicDataModel, value);
            }
        }

        /// <summary>
        /// To Unload the View of Company Details
        /// </summary>
        public ICommand ViewUnloadCommand
        {
            get
            {
                return _viewUnloadCommand ?? (_viewUnloadCommand = new ActionCommandBase(a => this.Dispose()));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDetailViewModel"/> class. 
        /// </summary>
        public CDetailViewModel()
        {
            _companyService = new CService();
            _companyModel = new CompanyDetailsModel();

            this._isDisposed = false;

            // Subscribe to the EventAggregator and await the selected Company
            _selectionChangedToken =
                this.EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Subscribe(
                    this.OnCompanySelectionChanged,
                    ThreadOption.UIThread,
                    true,
                    eventParams => !string.IsNullOrEmpty(eventParams.SelectedSymbol));

            // Subscribe to the EventAggregator and await the app closing
            _appCloseToken = this.EventAggregator.GetEvent<ApplicationClosingEvent>().Subscribe(this.OnAppClose, ThreadOption.UIThread);

            // Take a snapshot of the UI thread
            _uiSyncContext = SynchronizationContext.Current;

            if (_spUpdateStartTimer == null)
            {
                // Waits 20 seconds once before connecting to the message bus.
                _spUpdateStartTimer = new Timer(this.OnInitializeSpUpdateFeed, null, 20000, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Occurs when the selection has changed.
        /// </summary>
        /// <param name="para">
        /// The event parameters indicates the selected symbol and the position on page.
        /// </param>
        private void OnCompanySelectionChanged(ItemAddRemoveEventParam para)
        {
            if (string.IsNullOrEmpty(para.SelectedSymbol))
            {
                return;
            }

            _symbol = para.SelectedSymbol;
            this.CDAction = this.UpdateDynamicUIValues;
            // Blocking table read on the UI thread; the result is copied into CompanyModel and
            // then into the dynamic model.
            _companyService.GetCompanyDetails(para.SelectedSymbol, this.CompanyModel);

            // Update the Binded Data for the details view.
            ObjectToObjectConverter.ConvertToBusinessObject(this.CompanyModel, this.CompanyDynamicDataModel);

            // Price figures come from the list row that raised the selection, overriding whatever
            // the detail record carried.
            this.CompanyDynamicDataModel.Price = para.CurrentPrice;
            this.CompanyDynamicDataModel.Change = para.Change;
            this.CompanyDynamicDataModel.ChangePercent = para.ChangePercent;
            
            this.UpdateDynamicUIValues(CompanyDynamicDataModel);
        }

        /// <summary>
        /// Receives the Updates from the Sr..
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ReceiveSRUpdate(Dictionary<string, string> e)
        {
            try
            {
                // Throws and is swallowed when a message lacks one of the expected keys, so
                // malformed updates are silently skipped.
                if (e["Symbol"].Equals(_symbol))
                {
                    CompanyDynamicDataModel.Change = e["Change"];
                    CompanyDynamicDataModel.Price = e["CurrentValue"];
                    CompanyDynamicDataModel.ChangePercent = e["ChangePercent"];
                    this.UpdateDynamicUIValues(CompanyDynamicDataModel);
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnInitializeSpUpdateFeed(object objectState)
        {
            var retryWait = 5000;
            // The handler is attached once, before the first attempt, so it runs once per message.
            ConnectServiceBus.RcvMsgAction += this.ReceiveSRUpdate;
            while (true)
            {
                try
                {
                    ConnectServiceBus.ReceiveMsg(this._uiSyncContext);
                    break;
                }
                catch (Exception)
                {
                    // Doubles the wait each failure: 10, 20, 40, 80, then 160 seconds, after which
                    // it stays at 160 seconds. The loop never gives up.
                    retryWait = retryWait <= 80000 ? retryWait * 2 : retryWait;

                    // Exponential back-off
                    Thread.Sleep(retryWait);
                }
            }
        }

        /// <summary>
        /// Occurs then the application is closing.
        /// </summary>
        /// <param name="close">
        /// The close.
        /// </param>
        private void OnAppClose(bool close)
        {
            // _isDisposed is readonly and always false, so this guard never returns early.
            if (this._isDisposed)
            {
                return;
            }

            // Unsubscribing here on close, not on unload, keeps selection updates flowing while
            // the view is only hidden.
            this.EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Unsubscribe(this._selectionChangedToken);
            this.EventAggregator.GetEvent<ApplicationClosingEvent>().Unsubscribe(this._appCloseToken);

            if (_spUpdateStartTimer != null)
            {
                _spUpdateStartTimer.Dispose();
            }

            ConnectServiceBus.RcvMsgAction -= this.ReceiveSRUpdate;

            this.Dispose();
        }
    }
}
