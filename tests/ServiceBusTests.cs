using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;
using Microsoft.ServiceBus;
using StockRightMaintain;
using Xunit;
using ClientBus = GARVILIX.Infrastructure.Helper.ConnectServiceBus;
using RoleBus = ProcessSBMessageWR.ConnectServiceBus;

namespace StockRight.Tests
{
    // Live quotes: ProcessSBMessageWR sends to topic stockpricetopic, GARVILIX.Infrastructure's receive loop hands them to RcvMsgAction.
    // In the quote role's collection, so no quote is sent while the test removes its subscription.
    [Collection("Quote role")]
    public class ServiceBusTests
    {
        [Fact]
        public void QuoteSentByRoleReachesClientHandler()
        {
            MaintainServiceBus.CreateTopic("stockpricetopic"); // false when an earlier run created it
            var received = new BlockingCollection<Dictionary<string, string>>();
            ClientBus.RcvMsgAction = received.Add;
            // ReceiveMsg loops until a receive fails, and throws that error for the caller to connect again.
            Exception error = null;
            var loop = new Thread(() => { try { ClientBus.ReceiveMsg(new SynchronizationContext()); } catch (Exception e) { error = e; } }) { IsBackground = true };
            loop.Start();
            var manager = new NamespaceManager(ServiceBusEnvironment.CreateServiceUri("sb", ConfigurationManager.AppSettings["busNamespace"], string.Empty), null);
            Assert.True(SpinWait.SpinUntil(() => manager.SubscriptionExists("stockpricetopic", Environment.MachineName), 10000));

            var quote = new Dictionary<string, string> { ["Symbol"] = "MSFT", ["CurrentValue"] = "37.84", ["Time"] = Guid.NewGuid().ToString() };
            RoleBus.SendMessage(quote);

            // Quotes left in this machine's subscription by earlier runs come first.
            Dictionary<string, string> got;
            do Assert.True(received.TryTake(out got, 10000)); while (got["Time"] != quote["Time"]);
            Assert.Equal(quote, got);

            // The subscription is lost (deleted on the server): the error ends the loop and reaches the caller.
            string root = Environment.GetEnvironmentVariable("SERVICEBUS_ROOT") ?? Path.Combine(Path.GetTempPath(), "servicebus");
            Directory.Delete(Path.Combine(root, ConfigurationManager.AppSettings["busNamespace"], "stockpricetopic", Environment.MachineName), true);
            Assert.True(loop.Join(10000));
            Assert.IsType<DirectoryNotFoundException>(error);
        }
    }
}
