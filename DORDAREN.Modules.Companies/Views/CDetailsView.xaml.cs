namespace DORDAREN.Modules.Companies.Views
{
    using System.Windows.Controls;
    using DORDAREN.Modules.Companies.ViewModels;

    /// <summary>
    /// Interaction logic for CDetailsView.xaml
    /// </summary>
    public partial class CDetailsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDetailsView"/>
        /// </summary>
        public CDetailsView()
        {
            this.InitializeComponent();

            // The details view builds its own view model rather than taking one from the
            // container, so each resolved view gets a separate subscription to selection and bus
            // events.
            this.DataContext = new CDetailViewModel();
        }
    }
}
