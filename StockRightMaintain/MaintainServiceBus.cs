using System;
using Microsoft.ServiceBus;
using StockRightMaintain.Properties;

namespace StockRightMaintain
{
    /// <summary>
    /// Topic action of the maintenance window, on the Service Bus namespace named in the settings.
    /// </summary>
    public static class MaintainServiceBus
    {
        /// <summary>
        /// False when the topic already exists.
        /// </summary>
        public static bool CreateTopic(string topicName)
        {
            TokenProvider tp = TokenProvider.CreateSharedSecretTokenProvider(Settings.Default.busName, Settings.Default.busKey);
            Uri uri = ServiceBusEnvironment.CreateServiceUri("sb", Settings.Default.busNamespace, string.Empty);

            var namespaceManager = new NamespaceManager(uri, tp);
            if (namespaceManager.TopicExists(topicName)) return false;
            namespaceManager.CreateTopic(topicName);
            return true;
        }
    }
}
