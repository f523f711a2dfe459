namespace DORDAREN.Modules.Companies.ViewModels
{
    using System.Diagnostics.Contracts;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Windows.Input;
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Microsoft.Practices.Prism.Events;
    using DORDAREN.Modules.Companies.Service;
    using GARVILIX.Infrastructure.CompositeEvents;
    using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
    using GARVILIX.Infrastructure.Helper;
    using GARVILIX.Infrastructure.Interfaces;
    using GARVILIX.Infrastructure.Model.Company;

    /// <summary>
    /// The main view model for the company list.
    /// </summary>
    public class CViewModel : ViewModelManager, ICompaniesViewModel
    {
        private string _selectedSymbol;
        private ObservableCollection<CompanyModel> _companyModels;
        private readonly CService _companiesService;

        private readonly Timer _spUpdateStartTimer;

        /// <summary>
        ///  keeps track of calls to Dispose to set a flag whether the Dispose method has been called already
        /// </summary>
        private bool _isDisposed;

        private ICommand _viewUnloadCommand;

        /// <summary>
        /// updates the currently selected company symbol
        /// </summary>
        public string SelectedSymbol
        {
            get { return _selectedSymbol; }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // Empty or null symbols are dropped, so the selection keeps its last non-empty
                // value.
                PropertyValueChange("SelectedSymbol", ref _selectedSymbol, value);
            }
        }

        /// <summary>
        /// Collection of companies present on list
        /// </summary>
        public ObservableCollection<CompanyModel> CompanyModels
        {
            get { return _companyModels; }
            set
            {
                Contract.Requires<ArgumentNullException>(value != null);

                PropertyValueChange("CompanyModels", ref _companyModels, value);
            }
        }

        /// <summary>
        /// To Unload the View of Company
        /// </summary>
        public ICommand ViewUnloadCommand
        {
            get
            {
                return _viewUnloadCommand ?? (_viewUnloadCommand = new ActionCommandBase(a => this.DisposeLocal()));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CViewModel"/> class. 
        /// </summary>
        public CViewModel()
        {
            _companiesService = new CService();
            _companyModels = new ObservableCollection<CompanyModel>();

            this._isDisposed = false;

            _companiesService.GetCompanies(this.CompanyModels);

            if (_spUpdateStartTimer == null)
            {
                // One-shot timer: fires once after 20 seconds on a thread-pool thread and never
                // repeats, giving the company list time to load before live updates are attached.
                _spUpdateStartTimer = new Timer(this.OnInitializeSpUpdateFeed, null, 20000, Timeout.Infinite);
            }
        }

        public Action<int> UpdateGridRow;

        private void UpdateDataRecord(Dictionary<string, string> srUpdate)
        {
            // Only the first company with a matching symbol is updated; an update for a symbol not
            // in the list is ignored. A missing key throws.
            foreach (var company in
                this.CompanyModels.Where(company => company.Symbol.Equals(srUpdate["Symbol"])))
            {
                company.Change = srUpdate["Change"];
                company.ChangePercent = srUpdate["ChangePercent"];
                company.CurrentPrice = srUpdate["CurrentValue"];
                // Throws if no view has attached UpdateGridRow. The index handed over is the list
                // position, which the view maps to a grid row handle.
                UpdateGridRow.Invoke(CompanyModels.IndexOf(company));

                break;
            }
        }

        private void OnInitializeSpUpdateFeed(object objectState)
        {
            // Runs on the timer thread; this only attaches the handler, and messages are delivered
            // by whoever calls ConnectServiceBus.ReceiveMsg.
            ConnectServiceBus.RcvMsgAction += this.UpdateDataRecord;
        }

        /// <summary>
        /// Publish the symbol of the selected company to the event aggregator
        /// </summary>
        /// <param name="symbol">
        /// The symbol.
        /// </param>
        /// <param name="currentValue">
        /// </param>
        /// <param name="change">
        /// The change.
        /// </param>
        /// <param name="changePercent">
        /// The change percent.
        /// </param>
        public void PassSelectedCompany(string symbol, string currentValue, string change, string changePercent)
        {
            // Writes the field directly so the SelectedSymbol setter's change notification is not
            // raised.
            this._selectedSymbol = symbol;
            var param = new ItemAddRemoveEventParam { SelectedSymbol = symbol, Change = change, CurrentPrice = currentValue, ChangePercent = changePercent, SymbolList = ExchangeSymbol.Symbols };
            this.EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Publish(param);
        }

        /// <summary>
        /// Disposes the resources
        /// </summary>
        /// Disposes all objects, except eventsubscriptions because it holds indirectly the app itself. If eventsubscriptions are disposed here, the app will crash.
        private void DisposeLocal()
        {
            // Guards against repeated unload commands; nothing in the class sets the flag, so the
            // base Dispose decides what a second call does.
            if (this._isDisposed)
            {
                return;
            }

            if (_spUpdateStartTimer != null)
            {
                _spUpdateStartTimer.Dispose();
            }

            // release from base dispose the additional eventbus objects which are connected to the application
            this.Dispose();
        }
    }
}
