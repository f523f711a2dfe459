using System.Windows;

namespace StockRightMaintain
{
    /// <summary>
    /// Intera-logica pentru App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
