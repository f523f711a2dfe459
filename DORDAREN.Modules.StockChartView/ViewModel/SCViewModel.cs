using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Interfaces;
using GARVILIX.Infrastructure.Model.Summary;
using DORDAREN.Modules.StockChartView.Service;
using Microsoft.Practices.Prism.Events;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommonServiceLocator;
using DORDAREN.Modules.StockChartView.Util;

namespace DORDAREN.Modules.StockChartView.ViewModel
{
    /// <summary>
    /// Holds the selected symbol and the record collection that the service fills for the chart.
    /// </summary>
    public class SCViewModel : ViewModelManager
    {
        private ICommand _viewLoadCommand;
        public ICommand ViewLoadCommand
        {
            get
            {
                // Created on first access and then reused, so bindings always get the same command
                // instance.
                return _viewLoadCommand ?? (_viewLoadCommand = new ActionCommandBase(OnViewLoad));
            }
        }

        private ICommand _viewUnloadCommand;
        public ICommand ViewUnloadCommand
        {
            get
            {
                return _viewUnloadCommand ?? (_viewUnloadCommand = new ActionCommandBase((a) => DisposeLocal()));
            }
        }

        private bool _isDisposed = false;

        private ObservableCollection<StockHistoryRecordModel> _dataObject;
        public ObservableCollection<StockHistoryRecordModel> DataObject
        {
            get { return _dataObject; }
            set { PropertyValueChange("DataObject", ref _dataObject, value); }
        }

        /// <summary>
        /// Symbol shown until a company selection arrives.
        /// </summary>
        private string _symbol = "NSP";
        public string Symbol
        {
            get { return _symbol; }
            set { PropertyValueChange("Symbol", ref _symbol, value); }
        }

        /// <summary>
        /// SCViewHelper sets this to its redraw method. Each selection's load calls it once loading
        /// is done, unless a later selection came.
        /// </summary>
        public Action CompanySelectionChanged;

        private SubscriptionToken _selectionChangedToken;
        private readonly SubscriptionToken _appCloseToken;
        private SCService _scService;
        public SCViewModel()
        {
            _dataObject = new ObservableCollection<StockHistoryRecordModel>();
            _isDisposed = false;
            _scService = new SCService();
            // The filter drops events whose symbol is null or empty, so Trim in the handler never
            // gets null. Passing true keeps a strong reference, so the subscription lasts until
            // disposal, which the view's unload does; its next load subscribes again.
            _selectionChangedToken = this.EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Subscribe(OnMainCompanySelectionChanged, ThreadOption.UIThread, true, symb => !string.IsNullOrEmpty( symb.SelectedSymbol));
            _appCloseToken = this.EventAggregator.GetEvent<ApplicationClosingEvent>().Subscribe(OnAppClose, ThreadOption.UIThread);
        }

        private void OnViewLoad(object parameter)
        {
            // A view loaded again after its unload takes the selection events again.
            if (_isDisposed)
            {
                _isDisposed = false;
                _selectionChangedToken = this.EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Subscribe(OnMainCompanySelectionChanged, ThreadOption.UIThread, true, symb => !string.IsNullOrEmpty( symb.SelectedSymbol));
            }
            // Shows the company that is already selected when the view loads, without waiting for
            // the next selection event.
            ICompaniesViewModel comVM = ServiceLocatorExtension.TryResolveReference<ICompaniesViewModel>(ServiceLocator.Current);
            if (!string.IsNullOrEmpty(comVM.SelectedSymbol))
                 OnMainCompanySelectionChanged(new ItemAddRemoveEventParam() { SelectedSymbol = comVM.SelectedSymbol });

        }

        public void OnMainCompanySelectionChanged(ItemAddRemoveEventParam para)
        {
            // Trimmed so the symbol matches the table partition key and the cache key.
            Symbol = para.SelectedSymbol.Trim();
            // The previous company's records are dropped first.
            if (DataObject != null)
                DataObject.Clear();
            // A 30-day window ending now. For example, a load on the 31st covers the 1st through
            // the 31st. The load fills a collection of its own, which becomes DataObject when it
            // ends if no later selection came.
            var symbol = Symbol;
            var records = new ObservableCollection<StockHistoryRecordModel>();
            _scService.GetSummaryDataFromService(Symbol, DateTime.Now.AddDays(-30), DateTime.Now, records, () =>
            {
                if (symbol != Symbol) return;
                DataObject = records;
                if (CompanySelectionChanged != null) CompanySelectionChanged();
            });
        }

        private void OnAppClose(bool close)
        {
            DisposeLocal();
        }

        private void DisposeLocal()
        {
            // Both Unloaded and application closing call this, so the flag makes it run only once
            // until the view loads again; the selection subscription ends until then.
            if (!_isDisposed)
            {
                _isDisposed = true;
                this.EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Unsubscribe(_selectionChangedToken);
                Dispose();
            }
        }
    }
}
