/*
 * Publishes quote dictionaries to the Service Bus topic "stockpricetopic". The token provider,
 * namespace URI, factory and topic client are static and built once, on first use of the class,
 * from the busName, busKey and busNamespace settings. If any of these throws, the type fails to
 * initialise and every later call throws TypeInitializationException.
 */
using System;
using System.Collections.Generic;
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;
using Microsoft.WindowsAzure;

namespace ProcessSBMessageWR
{
    internal class ConnectServiceBus
    {
        private const string _topicName = "stockpricetopic";
        private static readonly object ALock = new object();

        private static readonly TokenProvider TokenProvider = TokenProvider.CreateSharedSecretTokenProvider (CloudConfigurationManager.GetSetting ("busName"), CloudConfigurationManager.GetSetting ("busKey"));//busNamespace
        private static readonly Uri Uri = ServiceBusEnvironment.CreateServiceUri("sb", CloudConfigurationManager.GetSetting ("busNamespace"), string.Empty);//busNamespace;
        private static readonly TopicClient Client = MessagingFactory.Create(Uri, TokenProvider).CreateTopicClient(_topicName);

        public static void SendMessage(Dictionary<string, string> stockPriceDto)
        {
            // Sends are serialised, all through the one factory and client made with the class.
            lock (ALock)
            {
                // The dictionary becomes the message body.
                var message = new BrokeredMessage(stockPriceDto);
                Client.Send(message);
            }
        }
    }
}
