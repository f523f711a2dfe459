/*
 * Checks the storage and bus maintenance helpers against the development storage account. Each
 * test uses a fresh name, so runs never share a table or topic. Create and delete return true only
 * when they change something, and a repeated call returns false.
 */
using System;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using StockRightMaintain;
using StockRightMaintain.Entities;
using Xunit;

namespace StockRight.Tests
{
    // The maintenance window's actions (StockRightMaintain), against Azurite and the Service Bus stand-in.
    public class MaintainTests
    {
        /// <summary>
        /// The "t" prefix and the 32 hex digits of the "N" format make a 33-character name that
        /// starts with a letter and is alphanumeric only, as table names require.
        /// </summary>
        private static string NewName() => "t" + Guid.NewGuid().ToString("N");

        [Fact]
        public void CreateReadDeleteTable()
        {
            string name = NewName();
            Assert.True(MaintainStorage.CreateCompanyDetailsTable(name));

            // A separate table reference inserts rows directly, so the count below comes only from
            // rows written here.
            CloudTable table = CloudStorageAccount.DevelopmentStorageAccount.CreateCloudTableClient().GetTableReference(name);
            table.Execute(TableOperation.Insert(new CompanyDetailsEntity("NASDAQ", "MSFT")));
            table.Execute(TableOperation.Insert(new CompanyDetailsEntity("NASDAQ", "AAPL")));
            Assert.Equal(2, MaintainStorage.RetrieveCompanyDetailsTableRecords(name));

            Assert.True(MaintainStorage.DeleteCompanyDetailsTable(name));
            // The separate reference checks that the table is really gone.
            Assert.False(table.Exists());
        }

        [Fact]
        public void SecondCreateOrDeleteOfSameTableIsNope()
        {
            string name = NewName();
            MaintainStorage.CreateCompanyDetailsTable(name);
            // A create on an existing name returns false instead of throwing.
            Assert.False(MaintainStorage.CreateCompanyDetailsTable(name));

            MaintainStorage.DeleteCompanyDetailsTable(name);
            // A delete of a table that is already gone also returns false.
            Assert.False(MaintainStorage.DeleteCompanyDetailsTable(name));
        }

        [Fact]
        public void TopicIsCreatedOnce()
        {
            string name = NewName();
            Assert.True(MaintainServiceBus.CreateTopic(name));
            Assert.False(MaintainServiceBus.CreateTopic(name));
        }
    }
}
