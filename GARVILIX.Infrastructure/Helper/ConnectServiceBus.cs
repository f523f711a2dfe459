/*
 * Blocks the calling thread and keeps receiving messages from a topic subscription, then hands
 * each message body to a shared callback on the UI thread. Connection details come from app
 * settings, and the subscription is named after the machine. Because the method never returns
 * normally, it needs its own worker thread. RcvMsgAction must be set before messages arrive, and
 * each call replaces the stored synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;

namespace GARVILIX.Infrastructure.Helper
{
    public class ConnectServiceBus
    {
        private static SynchronizationContext _uiSyncContext;

        public static Action<Dictionary<string, string>> RcvMsgAction;

        public static void ReceiveMsg(SynchronizationContext uiSyncContext)
        {
            _uiSyncContext = uiSyncContext;

            SubscriptionClient client;
            TokenProvider tp = TokenProvider.CreateSharedSecretTokenProvider(ConfigurationManager.AppSettings["busName"],
                                                                             ConfigurationManager.AppSettings["busKey"]);


            Uri uri = ServiceBusEnvironment.CreateServiceUri("sb",
                                                             ConfigurationManager.AppSettings["busNamespace"],
                                                             string.Empty);


            var namespaceManager = new NamespaceManager(uri, tp);
            // The subscription is created only when the topic already exists. If the topic is
            // missing, the steps below still try to connect.
            if (namespaceManager.TopicExists("stockpricetopic"))
            {
                if (!namespaceManager.SubscriptionExists("stockpricetopic", Environment.MachineName))
                    namespaceManager.CreateSubscription("stockpricetopic", Environment.MachineName);
            }

            var factory = MessagingFactory.Create(uri, tp);

            // This retries every two seconds until the factory returns a client.
            while (true)
            {
                client = factory.CreateSubscriptionClient("stockpricetopic", Environment.MachineName);
                if (client != null) break;
                Thread.Sleep(2000);
            }

            BrokeredMessage busMessage = null;

            while (true)
            {
                try
                {
                    busMessage = client.Receive();
                    if (busMessage != null)
                    {
                        var data = busMessage.GetBody<Dictionary<string, string>>();
                        // The message is completed before the UI callback runs, so a failure in
                        // the callback does not bring it back.
                        busMessage.Complete();
                        // Clearing the reference stops the catch block from abandoning a message
                        // that has already been completed.
                        busMessage = null;
                        // Post queues the call without waiting for it, and the UI thread invokes
                        // RcvMsgAction then.
                        _uiSyncContext.Post(state => RcvMsgAction.Invoke(data), data);
                    }
                }
                catch (Exception)
                {
                    // Any receive or body error ends the loop: a message still held (not yet
                    // completed) is handed back, the connections are closed, and the error goes to
                    // the caller, which must call ReceiveMsg again to resume.
                    try
                    {
                        if (busMessage != null) busMessage.Abandon();
                    }
                    finally
                    {
                        client.Close();
                        factory.Close();
                    }
                    throw;
                }
            }
            
        }
    }
}
