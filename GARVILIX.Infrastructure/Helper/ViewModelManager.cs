/*
 * Abstract base for view models that fetches the Prism event aggregator and the Unity container
 * from ServiceLocator.Current on first use, applies shared up/down styling to IDynamicUpdates
 * objects, and follows the dispose pattern. Either dependency can be set explicitly before its
 * first get; otherwise the first get resolves it. Dispose and the finalizer both go through
 * Dispose(bool), and the _disposed flag limits that to one run.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Events;
using CommonServiceLocator;
using Unity;
using GARVILIX.Infrastructure.CompositeEvents;
using GARVILIX.Infrastructure.Interfaces;

namespace GARVILIX.Infrastructure.Helper
{
    /// <summary>
    /// Used as a base class for all view model classes 
    /// </summary>
    public abstract class ViewModelManager : BindableObject, IDisposable
    {


        #region Private Variables


        private IEventAggregator _eventAggregator;
        private IUnityContainer _container;
        private bool _disposed;

        #endregion

        #region Public Propeties

        public IEventAggregator EventAggregator
        {
            // A failed lookup leaves the field null, so every later get asks the locator again.
            get { return _eventAggregator ?? (_eventAggregator = ServiceLocator.Current.TryResolveReference<IEventAggregator>()); }           
            set { _eventAggregator = value; }
        }

        public IUnityContainer Container
        {
            get { return _container ?? (_container = ServiceLocator.Current.TryResolveReference<IUnityContainer>()); }
            set { _container = value; }
        }
        #endregion

        #region Ctor

        protected ViewModelManager( )
        {
           _disposed = false;
        }
        #endregion
        #region Protected Methods

        /// <summary>
        /// Used to Update UI values dynamically
        /// </summary>
        /// <param name="dataObject"></param>
        public virtual void UpdateDynamicUIValues(IDynamicUpdates dataObject)
        {
            // Direction is decided only by whether Change contains a minus sign. Change and
            // ChangePercent must not be null, or this throws.
            if (dataObject.Change.Contains("-"))
            {
                dataObject.SBDownBegins = true;
                dataObject.SBUpBegins = false;
                dataObject.FGColor = new SolidColorBrush(Colors.Red);

                var strChange = dataObject.ChangePercent;
                // Keeps at most five characters, so "-1.2345" becomes "-1.23".
                if (strChange.Length > 5)
                    dataObject.ChangePercent = strChange.Substring(0, 5);
                
                dataObject.DownPolyVisibility = Visibility.Visible;
                dataObject.UpPolyVisibility = Visibility.Collapsed;
            }
            else
            {

                dataObject.SBDownBegins = false;
                dataObject.SBUpBegins = true;

                var strChange = dataObject.ChangePercent;
                

                if ( strChange.Length > 5)
                    dataObject.ChangePercent = strChange.Substring(0, 5);
                
                dataObject.FGColor = new SolidColorBrush(Colors.YellowGreen);

                dataObject.DownPolyVisibility = Visibility.Collapsed;
                dataObject.UpPolyVisibility = Visibility.Visible;
            }

           

            dataObject.LastUpdated = DateTime.Now.ToLongTimeString();
            dataObject.Date = DateTime.Now.ToString("D", CultureInfo.CurrentUICulture);

            // Both flags end false after every call, so the up or down state set above lasts only
            // while the call runs.
            dataObject.SBDownBegins = false;
            dataObject.SBUpBegins = false;
        }
        #endregion

        #region - IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after a full dispose keeps the finalizer from running
            // Dispose(false) later.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Used to Dispose all objects in managed and unmanaged way.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Repeated calls return here, so cleanup runs only once.
            if (_disposed) return;
            
            // Only the explicit Dispose passes true; the finalizer passes false and skips this
            // step.
            if (disposing)
                DisposeManageUnmanage();
            
            _disposed = true;
            
        }

        /// <summary>
        /// Used to free un manged resources
        /// </summary>
        ~ViewModelManager()
        {
            Dispose(false);

        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Used to free manage and un manged resources.
        /// </summary>
        private void DisposeManageUnmanage()
        {
           
        }
        #endregion
    }
}
