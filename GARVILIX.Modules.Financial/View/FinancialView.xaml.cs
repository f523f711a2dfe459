/*
 * Makes a new view model the data context and ties a presenter to FinancialChart; the presenter
 * stays reachable through the callback it sets.
 */
using System.Windows.Controls;
using GARVILIX.Modules.Financial.Util;
using GARVILIX.Modules.Financial.ViewModel;

namespace GARVILIX.Modules.Financial.View
{
    public partial class FinancialView : UserControl
    {
        public FinancialView()
        {
            InitializeComponent();
            var datacontext = new FinancialViewModel();
            DataContext = datacontext;
            new FinancialViewPresenter(datacontext, FinancialChart);
        }
    }
}
