/*
 * Builds the chart view, gives it a new SCViewModel as its data context and connects that view
 * model to SC_Chart through an SCViewHelper.
 */
using DevExpress.Xpf.Charts;
using GARVILIX.Infrastructure.Helper;
using GARVILIX.Infrastructure.Interfaces;
using GARVILIX.Infrastructure.Model.Summary;
using DORDAREN.Modules.StockChartView.ViewModel;
using DORDAREN.Modules.StockChartView.Util;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace DORDAREN.Modules.StockChartView.View
{
    public partial class SCView : UserControl
    {
        public SCView()
        {
            InitializeComponent();
            SCViewModel scViewModel = new SCViewModel();
            this.DataContext = scViewModel;

            // The helper is not stored; the view model's callback holds it.
            new SCViewHelper(scViewModel, SC_Chart);
            
        }


    }
}
