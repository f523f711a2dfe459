/*
 * Runs one fetch-and-send pass of the live-quote role and its store-then-send queue, then checks
 * the table rows and bus messages they produce. It also pins how a single fetched quote is derived
 * from the stub data. Every test class in the shared collection uses one RoleTables fixture, and
 * xUnit runs those classes one after another, not in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;
using Microsoft.WindowsAzure;
using ProcessSBMessageWR;
using Xunit;

namespace StockRight.Tests
{
    /// <summary>
    /// Tying RoleTables to the collection creates it once for every class marked "Quote role".
    /// </summary>
    [CollectionDefinition("Quote role")]
    public class QuoteRoleCollection : ICollectionFixture<RoleTables> { }

    // One pass of the live-quote role (ProcessSBMessageWR) over the quote service (stubs/yql).
    [Collection("Quote role")]
    public class QuoteRoleTests
    {
        /// <summary>
        /// Reads back the rows that the role stored.
        /// </summary>
        private readonly RoleTables _tables;

        public QuoteRoleTests(RoleTables tables) => _tables = tables;

        [Fact]
        public void PassStoresAndSendsEachQuote()
        {
            Uri address = ServiceBusEnvironment.CreateServiceUri("sb", CloudConfigurationManager.GetSetting("busNamespace"), string.Empty);
            var manager = new NamespaceManager(address, null);
            // Creating the topic and this test's own subscription only when missing lets the test
            // run again on a namespace it has already used.
            if (!manager.TopicExists("stockpricetopic")) manager.CreateTopic("stockpricetopic");
            if (!manager.SubscriptionExists("stockpricetopic", "roletests")) manager.CreateSubscription("stockpricetopic", "roletests");
            SubscriptionClient subscription = MessagingFactory.Create(address, null).CreateSubscriptionClient("stockpricetopic", "roletests");
            // Drains messages left by earlier runs. Receive returns null once none arrive, so
            // later reads see only this pass.
            for (BrokeredMessage old; (old = subscription.Receive()) != null;) old.Complete();
            // A random counter marks this pass's rows, so rows from earlier runs don't satisfy the
            // check.
            int counter = new Random().Next(1000, 1000000);

            DataConsumer.GetInstance().FetchAndSendQuotes(counter);

            // Each symbol needs a stored row with this counter that also carries the Volumn
            // property, spelled as the role writes it.
            foreach (string symbol in RoleTables.Symbols)
                Assert.Contains(_tables.Rows("PriceChangeRecord", symbol), e => e["Counter"].Int32Value == counter && e.Properties.ContainsKey("Volumn"));
            var sent = new List<string>();
            // Each message is completed after it is read, and the loop ends when Receive returns
            // null.
            for (BrokeredMessage message; (message = subscription.Receive()) != null; message.Complete())
                sent.Add(message.GetBody<Dictionary<string, string>>()["Symbol"]);
            // Repeats per symbol are allowed, but the set must match exactly. The comparison is in
            // order, so Symbols must be listed in ordinal order.
            Assert.Equal(RoleTables.Symbols, sent.Distinct().OrderBy(s => s, StringComparer.Ordinal));
        }

        [Fact]
        public void QuoteThatCannotBeStoredIsDroppedAndTheNextGoesOn()
        {
            var sent = new List<string>();
            // The callback gets each quote with its error. The assertion waits until the queue is
            // disposed at the end of the using block.
            using (var queue = new ProducerConsumerQueue((quote, error) => sent.Add(quote["Symbol"]), 1))
            {
                queue.EnqueueTask(new Dictionary<string, string> { ["Symbol"] = "HPQ" }); // no Time, so no row key
                queue.EnqueueTask(new Dictionary<string, string> { ["Symbol"] = "IBM", ["Time"] = "9:07am", ["CurrentValue"] = "184.10", ["Change"] = "-0.61", ["Date"] = "1/6/2014", ["PrevValue"] = "184.71", ["Volumn"] = "3100" });
            }
            // The quote that failed to store never reached the callback, and it didn't stop the
            // next quote.
            Assert.Equal(new[] { "IBM" }, sent);
        }

        // The rules of the quote it reads (data: stubs/yql/data/quotes.csv).

        [Fact]
        public async Task RejectedSymbolIsThrownNotRetried()
        {
            // The '&' cuts the query short, so the service answers 400 Bad Request, and will every time.
            await Assert.ThrowsAsync<HttpRequestException>(() => Task.Run(() => YahooCurrentStockData.Fetch("AT&T")).WaitAsync(TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void ChangePercentIsFromTheOpenToThePrice()
        {
            // AAPL opened at 580.00 and trades at 551.00: (551 - 580) / 580 = -5 %, negative as the price fell.
            Assert.Equal("-5", YahooCurrentStockData.Fetch("AAPL")["ChangePercent"]);
        }

        [Fact]
        public void EmptyFieldsBecomeZero()
        {
            // DELL's last quote (taken private in October 2013) has no change and no volume.
            Dictionary<string, string> quote = YahooCurrentStockData.Fetch("DELL");
            // The tuple checks all three fields at once. Empty change and volume become "0.0", and
            // with no change the percent is "0".
            Assert.Equal(("0.0", "0.0", "0"), (quote["Change"], quote["Volumn"], quote["ChangePercent"]));
        }
    }
}
