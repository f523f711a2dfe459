/*
 * Hosts the company details panel and gives each instance its own new CDetailViewModel, built on
 * the thread that constructs the view.
 */
using System.Windows.Controls;
using GARVILIX.Modules.Companies.ViewModels;

namespace GARVILIX.Modules.Companies.Views
{
    /// <summary>
    /// Interaction logic for CDetailsView.xaml
    /// </summary>
    public partial class CDetailsView : UserControl
    {
        public CDetailsView()
        {
            InitializeComponent();
            DataContext = new CDetailViewModel();
        }
    }
}
