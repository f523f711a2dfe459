/*
 * Connects the maintenance window's buttons to the storage and service bus helpers. Each handler
 * reads its own text box, trims trailing whitespace only, passes the name on and writes the result
 * to the matching text block. The calls run on the UI thread, so the window does not respond until
 * each one returns.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Table;
using StockRightMaintain.Entities;
using StockRightMaintain.Properties;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace StockRightMaintain
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void BtnCreate_Click(object sender, RoutedEventArgs e)
        {
            // A false result shows only "Nope!", with no detail of why the call failed.
            tbCreateTable.Text = MaintainStorage.CreateCompanyDetailsTable(txtCreateTable.Text.TrimEnd()) ? "Successfully created!" : "Nope!";
        }

        private void BtnRead_Click(object sender, RoutedEventArgs e)
        {
            // The row count is formatted with the invariant culture, so it reads the same under
            // any regional setting.
            tbRead.Text = "Number of rows: " + MaintainStorage.RetrieveCompanyDetailsTableRecords(txtRead.Text.TrimEnd()).ToString(CultureInfo.InvariantCulture);
        }
        
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            tbDelete.Text = MaintainStorage.DeleteCompanyDetailsTable(txtDelete.Text.TrimEnd()) ? "Successfully deleted!" : "Nope!";
        }

        private void BtnTopic_Click(object sender, RoutedEventArgs e)
        {
            tbTopic.Text = MaintainServiceBus.CreateTopic(txtTopic.Text.TrimEnd()) ? "Successfully created!" : "Nope!";
        }
    }
}
