// Stands in for the Microsoft.ServiceBus namespace of the Windows Azure Service Bus client library:
// the token provider, the service address and the namespace manager, with only the members the
// code calls. A namespace is a folder named after the service address's host under the root
// folder (environment variable SERVICEBUS_ROOT, else "servicebus" under the temp path); a topic is
// a folder in it and a subscription a folder in the topic.
using System;
using System.IO;

namespace Microsoft.ServiceBus
{
    public class TokenProvider
    {
        public static TokenProvider CreateSharedSecretTokenProvider(string issuerName, string issuerSecret)
        {
            return new TokenProvider();
        }
    }

    public static class ServiceBusEnvironment
    {
        public static Uri CreateServiceUri(string scheme, string serviceNamespace, string servicePath)
        {
            return new Uri(scheme + "://" + serviceNamespace + "/" + servicePath);
        }

        internal static string NamespaceFolder(Uri address)
        {
            string root = Environment.GetEnvironmentVariable("SERVICEBUS_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Path.GetTempPath(), "servicebus");
            return Path.Combine(root, address.Host);
        }
    }

    public class NamespaceManager
    {
        private readonly string _folder;

        public NamespaceManager(Uri address, TokenProvider tokenProvider)
        {
            _folder = ServiceBusEnvironment.NamespaceFolder(address);
        }

        public bool TopicExists(string path)
        {
            return Directory.Exists(Path.Combine(_folder, path));
        }

        public void CreateTopic(string path)
        {
            Directory.CreateDirectory(Path.Combine(_folder, path));
        }

        public bool SubscriptionExists(string topicPath, string name)
        {
            return Directory.Exists(Path.Combine(_folder, topicPath, name));
        }

        public void CreateSubscription(string topicPath, string name)
        {
            Directory.CreateDirectory(Path.Combine(_folder, topicPath, name));
        }
    }
}
