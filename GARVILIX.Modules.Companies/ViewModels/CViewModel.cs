/*
 * Holds the company list shown in the grid and keeps it current from the live price feed. The
 * constructor has CService fill CompanyModels and starts a one-shot timer that subscribes
 * UpdateDataRecord to ConnectServiceBus.RcvMsgAction. Each feed message then updates the matching
 * company and calls UpdateGridRow with that company's index. PassSelectedCompany publishes the
 * picked row through the event aggregator, and ViewUnloadCommand disposes the timer and the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Input;
using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Interfaces;
using GARVILIX.Infrastructure.Model.Company;
using GARVILIX.Modules.Companies.Service;

namespace GARVILIX.Modules.Companies.ViewModels
{
	public class CViewModel : ViewModelManager, ICompaniesViewModel
    {
        #region Fields

        private string _selectedSymbol;

        private readonly CService _companiesService;
        private ObservableCollection<CompanyModel> _companyModels;
        private readonly Timer _spUpdateStartTimer;
        private ICommand _viewUnloadCommand;
        private bool _isDisposed;
        #endregion

        #region Properties
        public string SelectedSymbol
        {
            get { return _selectedSymbol; }
            set { PropertyValueChange("SelectedSymbol", ref _selectedSymbol, value); }
        }

        public ObservableCollection<CompanyModel> CompanyModels
        {
            get
            { return _companyModels; }
            set
            { PropertyValueChange("CompanyModels", ref _companyModels, value); }
        }
        public ICommand ViewUnloadCommand { get {
            // Created on first read and reused after that; the command parameter is ignored.
            return _viewUnloadCommand ?? (_viewUnloadCommand = new ActionCommandBase(a => DisposeLocal()));
        } }
        #endregion

        public Action<int> UpdateGridRow;
        /// <summary>
        /// The list fills asynchronously after construction, so it may be empty when first bound.
        /// </summary>
        public CViewModel()
        {
            _companiesService = new CService();
            _companyModels = new ObservableCollection<CompanyModel>();
            _isDisposed = false;

            // The service adds rows to this same collection instance, so the bound grid shows them
            // as they come in.
            _companiesService.GetCompanies(CompanyModels);

            // The feed hookup waits 20 seconds and happens only once.
            if(_spUpdateStartTimer==null)
                _spUpdateStartTimer = new Timer(OnInitializeSpUpdateFeed, null, 20000, Timeout.Infinite);
        }

        /// <summary>
        /// srUpdate must have the Symbol, Change, ChangePercent and CurrentValue keys; if one is
        /// missing, the dictionary indexer throws KeyNotFoundException.
        /// </summary>
        private void UpdateDataRecord(Dictionary<string, string> srUpdate)
        {
            foreach (CompanyModel company in CompanyModels)
            {
                // Only the first row with a matching symbol is updated.
                if (company.Symbol.Equals(srUpdate["Symbol"]))
                {
                    company.Change = srUpdate["Change"];
                    company.ChangePercent = srUpdate["ChangePercent"];
                    // The feed's CurrentValue key fills CurrentPrice.
                    company.CurrentPrice = srUpdate["CurrentValue"];

                    // UpdateGridRow must be set before feed messages arrive; CView sets it in its
                    // constructor.
                    UpdateGridRow(CompanyModels.IndexOf(company));
                    break;
                }
            }
        }
        private void OnInitializeSpUpdateFeed(object objectState)
        {
             // This runs on a thread-pool thread when the timer fires; every message received
             // after that reaches UpdateDataRecord.
             ConnectServiceBus.RcvMsgAction += UpdateDataRecord;      
        }

        public void PassSelectedCompany(string symbol, string currentValue, string change, string changePercent)
        {
            // Assigns the field directly, so no SelectedSymbol change notification is raised.
            _selectedSymbol = symbol;

          // SymbolList passes ExchangeSymbol.Symbols along with the selected row's values.
          var itemEventParam = new ItemAddRemoveEventParam()
                                 {SelectedSymbol = symbol, Change = change, CurrentPrice = currentValue, ChangePercent=changePercent, SymbolList = ExchangeSymbol.Symbols};
            EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Publish(itemEventParam);
        }
        private void DisposeLocal()
        {
            if (!_isDisposed)
            {
                // If the view unloads within the 20 seconds, disposing the timer keeps its
                // callback from running, so the feed is never hooked up.
                if (_spUpdateStartTimer != null)
                    _spUpdateStartTimer.Dispose();
                Dispose();
            }
        }
	}
}
