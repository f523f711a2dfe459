using System.Windows.Controls;
using DORDAREN.Modules.QuarterPrice.ViewModel;

namespace DORDAREN.Modules.QuarterPrice.View
{
    /// <summary>
    /// Interaction logic for QPView.xaml
    /// </summary>
    public partial class QPView : UserControl
    {
        public QPView()
        {
            InitializeComponent();
            // One view model per view; the chart binds straight to its record object, which the
            // service fills in place.
            var qunarterPricePriceView = new QPViewModel();
            pieChartControl.DataContext = qunarterPricePriceView.CompanyQuarterRecord;
            // The Unloaded trigger runs this command, which unsubscribes the view model's events.
            UnloadCommand.Command = qunarterPricePriceView.ViewUnloadCommand;
        }
    }
}
