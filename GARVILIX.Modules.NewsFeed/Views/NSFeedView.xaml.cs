/*
 * Code-behind that builds its own NSFeedViewModel, makes it the DataContext, and opens clicked
 * news links outside the application.
 */
namespace GARVILIX.Modules.NewsFeed.Views
{
    #region Using Directives

    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;

    using GARVILIX.Modules.NewsFeed.ViewModels;

    #endregion

    /// <summary>
    ///     Interaction logic for NSFeedView.xaml
    /// </summary>
    public partial class NSFeedView : UserControl
    {
        #region Public Properties

        /// <summary>
        ///     Gets the ViewModel associated with this "View"
        /// </summary>
        /// <value>
        ///     The ViewModel.
        /// </value>
        public NSFeedViewModel ViewModel { get; private set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="NSFeedView" /> class.
        /// </summary>
        public NSFeedView()
        {
            this.InitializeComponent();
            // The view model is created here rather than injected, and assigning it as DataContext
            // lets the XAML bindings reach DataRecords and ViewUnloadCommand.
            this.ViewModel = new NSFeedViewModel();
            this.DataContext = this.ViewModel;
        }

        #endregion

        #region Methods

        private void Favourited_Click(object sender, RoutedEventArgs e)
        {
        }

        private void DirectMessage_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Uri uri = e.Uri;
            // Only absolute http or https URIs are passed to Process.Start. Relative links and
            // other schemes, such as file links, are not launched.
            if (uri != null && uri.IsAbsoluteUri
                && (string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)))
            {
                Process.Start(new ProcessStartInfo(uri.AbsoluteUri));
            }

            // Handled is set for every link, whether or not it was launched, so the event does not
            // travel on to other handlers.
            e.Handled = true;
        }

        private void TwitterMessage_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
