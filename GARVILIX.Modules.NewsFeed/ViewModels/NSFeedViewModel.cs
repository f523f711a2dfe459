namespace GARVILIX.Modules.NewsFeed.ViewModels
{
    #region

    using System;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Windows.Input;

    using Microsoft.Practices.Prism.Events;

    using GARVILIX.Infrastructure.CompositeEvents;
    using GARVILIX.Infrastructure.CompositeEvents.EventParameters;
    using GARVILIX.Infrastructure.Helper;
    using GARVILIX.Infrastructure.Model.News;
    using GARVILIX.Modules.NewsFeed.Service;

    #endregion

    /// <summary>
    ///     ViewModel for news feed.
    /// </summary>
    public class NSFeedViewModel : ViewModelManager
    {
        #region Fields

        /// <summary>
        /// Set by the first DisposeLocal, so the guard there skips a second call.
        /// </summary>
        private bool _isDisposed;

        private readonly NewsService _nsService;

        private readonly Timer _nsUpdateStartTimer;

        private ObservableCollection<NewsFeedModel> _dataRecords;

        private ICommand _viewUnloadCommand;

        private string _selectedSymbol = string.Empty;
        #endregion

        #region Public Properties
        public ICommand ViewUnloadCommand
        {
            get
            {
                return this._viewUnloadCommand ??
                       (this._viewUnloadCommand =
                        new ActionCommandBase(
                            a => this.DisposeLocal()));
            }
        }
        /// <summary>
        ///    DataRecords.
        /// </summary>
        /// <value>
        ///     The data records.
        /// </value>
        public ObservableCollection<NewsFeedModel> DataRecords
        {
            get
            {
                return this._dataRecords;
            }

            set
            {
                this.PropertyValueChange("DataRecords", ref this._dataRecords, value);
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="NSFeedViewModel" /> class.
        /// </summary>
        public NSFeedViewModel()
        {
            this._dataRecords = new ObservableCollection<NewsFeedModel>();
            this._nsService = new NewsService();
            this._isDisposed = false;

            // Both handlers run on the UI thread, where changes to DataRecords are made.
            this.EventAggregator.GetEvent<ApplicationClosingEvent>().Subscribe(this.OnAppClose, ThreadOption.UIThread);
            // The filter drops selection events with an empty symbol, so the last valid symbol
            // stays selected.
            this.EventAggregator.GetEvent<SymbolSelectionChangedEvent>().Subscribe(
                this.OnMainCompanySelectionChanged,
                ThreadOption.UIThread,
                true,
                eventParams => !string.IsNullOrEmpty(eventParams.SelectedSymbol));

            // The first timer refresh comes 100 seconds after construction, then one every hour
            // (3,600,000 ms). The callback runs on a thread-pool thread.
            if (this._nsUpdateStartTimer == null)
                this._nsUpdateStartTimer = new Timer(this.OnNewsUpdateTimer, null, 100000, 3600000);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Called when [main company selection changed].
        /// </summary>
        /// <param name="para">
        /// The param.
        /// </param>
        public void OnMainCompanySelectionChanged(ItemAddRemoveEventParam para)
        {
            this._selectedSymbol = para.SelectedSymbol;
            // The same collection instance is passed in and refilled in place, so the ItemsControl
            // binding stays attached.
            this._nsService.GetNews(this.DataRecords, para.SelectedSymbol);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Refetches the news for the selected symbol on each timer tick.
        /// </summary>
        /// <param name="state">
        /// The state.
        /// </param>
        private void OnNewsUpdateTimer(object state)
        {
            // Before any symbol has been selected this fetches with an empty symbol.
            this._nsService.GetNews(this.DataRecords, this._selectedSymbol);
        }

        /// <summary>
        /// Called when [app close].
        /// </summary>
        /// <param name="close">
        /// The close.
        /// </param>
        private void OnAppClose(bool close)
        {
            this.DisposeLocal();
        }

        /// <summary>
        ///     Disposes this instance.
        /// </summary>
        private void DisposeLocal()
        {
            // Both the unload command and the application-closing event can reach this method, so
            // it may run more than once.
            if (!this._isDisposed)
            {
                this._isDisposed = true;
                if (this._nsUpdateStartTimer != null)
                    this._nsUpdateStartTimer.Dispose();

                this.Dispose();
            }
        }

        #endregion
    }
}
