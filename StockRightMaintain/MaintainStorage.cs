using System.Linq;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Table;
using StockRightMaintain.Entities;
using StockRightMaintain.Properties;

namespace StockRightMaintain
{
    /// <summary>
    /// Table actions of the maintenance window, on the storage account named in the settings.
    /// </summary>
    public static class MaintainStorage
    {
        private static CloudTable GetTable(string tableName)
        {
            var credentials = new StorageCredentials(Settings.Default.StorageAccountName, Settings.Default.StorageAccountKey);
            var account = new CloudStorageAccount(credentials, null, null, new System.Uri(Settings.Default.StorageTableEndpoint), null);
            return account.CreateCloudTableClient().GetTableReference(tableName);
        }

        /// <summary>
        /// False when the table already exists.
        /// </summary>
        public static bool CreateCompanyDetailsTable(string tableName)
        {
            return GetTable(tableName).CreateIfNotExists();
        }

        public static int RetrieveCompanyDetailsTableRecords(string tableName)
        {
            return GetTable(tableName).ExecuteQuery(new TableQuery<CompanyDetailsEntity>()).Count();
        }

        /// <summary>
        /// False when there is no such table.
        /// </summary>
        public static bool DeleteCompanyDetailsTable(string tableName)
        {
            return GetTable(tableName).DeleteIfExists();
        }
    }
}
