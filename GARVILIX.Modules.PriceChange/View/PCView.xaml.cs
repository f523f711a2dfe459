using System.Windows;
using System.Windows.Controls;
using GARVILIX.Modules.PriceChange.ViewModel;
using GARVILIX.Infrastructure.Controls.Chart;
using GARVILIX.Modules.PriceChange.Util;

namespace GARVILIX.Modules.PriceChange.View
{
    public partial class PCView : UserControl
    {
        
        public PCView()
        {
            InitializeComponent();

            // Each view gets its own view model, service and caching instance; the unload command
            // disposes the view model. Its subscriptions end at app close, which comes first.
            var viewModel = new PCViewModel();
            YViewUnloadCommand.Command = viewModel.ViewUnloadCommand;

            // The presenter is held only through the delegates it assigns to the view model, so it
            // stays alive as long as the view model does.
            new PCViewPresenter(viewModel, YProductChart);
        }
    }
}
