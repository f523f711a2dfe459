using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using Microsoft.ServiceBus;
using StockRightMaintain;
using Xunit;
using ClientBus = GARVILIX.Infrastructure.Helper.ConnectServiceBus;
using RoleBus = ProcessSBMessageWR.ConnectServiceBus;

namespace StockRight.Tests
{
    // Live quotes: 010 sends to topic stockpricetopic, 007's receive loop hands them to RcvMsgAction.
    public class ServiceBusTests
    {
        [Fact]
        public void QuoteSentByRoleReachesClientHandler()
        {
            MaintainServiceBus.CreateTopic("stockpricetopic"); // false when an earlier run created it
            var received = new BlockingCollection<Dictionary<string, string>>();
            ClientBus.RcvMsgAction = received.Add;
            // ReceiveMsg never returns while the topic is there; a background thread dies with the test host.
            new Thread(() => ClientBus.ReceiveMsg(new SynchronizationContext())) { IsBackground = true }.Start();
            var manager = new NamespaceManager(ServiceBusEnvironment.CreateServiceUri("sb", ConfigurationManager.AppSettings["busNamespace"], string.Empty), null);
            Assert.True(SpinWait.SpinUntil(() => manager.SubscriptionExists("stockpricetopic", Environment.MachineName), 10000));

            var quote = new Dictionary<string, string> { ["Symbol"] = "MSFT", ["CurrentValue"] = "37.84", ["Time"] = Guid.NewGuid().ToString() };
            RoleBus.SendMessage(quote);

            // Quotes left in this machine's subscription by earlier runs come first.
            Dictionary<string, string> got;
            do Assert.True(received.TryTake(out got, 10000)); while (got["Time"] != quote["Time"]);
            Assert.Equal(quote, got);
        }
    }
}
