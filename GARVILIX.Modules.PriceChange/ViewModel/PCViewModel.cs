/*
 * Holds the state for the price change chart and drives its refresh. A selection event with a
 * non-empty symbol, handled on the UI thread, stores the symbol and asks PCService to fill
 * DataObject. When the details arrive, the service's callback raises ItemSelectionChanged with
 * true, and the presenter handles that. BSeries holds the series the presenter last built. The
 * unload command and the application closing event both lead to DisposeLocal, which disposes only
 * once.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Events;
using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
using GARVILIX.Infrastructure.Helper;
using System.Windows.Threading;
using GARVILIX.Infrastructure.Model.Company;
using GARVILIX.Modules.PriceChange.Service;
using DevExpress.Xpf.Charts;

namespace GARVILIX.Modules.PriceChange.ViewModel
{
    public class PCViewModel : ViewModelManager
    {
        /// <summary>
        /// Symbol of the last selection; the presenter passes it to GetBarStackedSeries and
        /// OnRemoveSeries matches series by their DisplayName.
        /// </summary>
        private string _selectedCompanySymb;

        /// <summary>
        /// Kept so OnAppClose can unsubscribe; the subscription keeps a strong reference to this
        /// handler (the true argument), so it lives until it is unsubscribed.
        /// </summary>
        private readonly SubscriptionToken _filterSymbolToken;

        private readonly PCService _companyService;

        private CompanyDetailsModel _dataObject;

        private BarSideBySideStackedSeries2D _bSeries;

        private readonly SubscriptionToken _appCloseToken;

        private ICommand _viewUnloadCommand;

        /// <summary>
        /// Set by the presenter; while it is null, a selection change still fills the model but
        /// draws nothing.
        /// </summary>
        public Action<bool> ItemSelectionChanged;

        public Action<string> RemoveSeriesAction;
        
        private bool _isDisposed;

        public BarSideBySideStackedSeries2D BSeries
        {
            get { return _bSeries; }
            set
            {
                PropertyValueChange("BSeries", ref _bSeries, value);
            }
        }

        public CompanyDetailsModel DataObject
        {
            get { return _dataObject; }
            set
            {
                PropertyValueChange("DataObject", ref _dataObject, value);
            }
        }

        public string SelectedCompanySymb
        {
            get { return _selectedCompanySymb; }
            set
            {
                PropertyValueChange("SelectedCompanySymb", ref _selectedCompanySymb, value);
            }
        }
        public ICommand ViewUnloadCommand
        {
            get
            {
                // Created once and cached, so every read returns the same command instance.
                return _viewUnloadCommand ?? (_viewUnloadCommand = new ActionCommandBase(a => DisposeLocal()));
            }
        }

        public PCViewModel()
        {
            _isDisposed = false;
            _companyService = new PCService();

            //event to filter and show the selected symbol
            _filterSymbolToken = EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Subscribe(OnMainCompanySelectionChanged, ThreadOption.UIThread, true,
                 symb => !string.IsNullOrEmpty(symb.SelectedSymbol));

            //application closing event 
            _appCloseToken = EventAggregator.GetEvent<ApplicationClosingEvent>().Subscribe(OnAppClose, ThreadOption.UIThread);

            // Set through the field so no DataObject change notice fires during construction; the
            // service later fills this instance in place rather than replacing it.
            _dataObject = new CompanyDetailsModel();

            BSeries = new BarSideBySideStackedSeries2D();
        }

        #region Methods

        public void OnMainCompanySelectionChanged(ItemAddRemoveEventParam para)
        {
            SelectedCompanySymb = para.SelectedSymbol;
            // True marks a primary change, so the presenter resets the chart before adding the new
            // series.
            _companyService.GetCompanyDetails(para.SelectedSymbol, DataObject, () => OnItemSelectionChanged(true));
        }

        public void OnItemSelectionChanged(bool isPrimarySelectionChanged)
        {
            if (ItemSelectionChanged != null)
            {
                ItemSelectionChanged(isPrimarySelectionChanged);
            }
        }

        private void OnAppClose(bool close)
        {
            // Both tokens are released before disposing, so neither event reaches a disposed view
            // model.
            EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Unsubscribe(_filterSymbolToken);
            EventAggregator.GetEvent<ApplicationClosingEvent>().Unsubscribe(_appCloseToken);
            DisposeLocal();
        }

        private void DisposeLocal()
        {
            // The flag turns a second call, from unload after app close or the reverse, into a
            // no-op.
            if (!_isDisposed)
            {
                _isDisposed = true;
                Dispose();
            }
        }
        #endregion
    }
}
