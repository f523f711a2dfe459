// Stands in for the Microsoft.ServiceBus.Messaging namespace of the Windows Azure Service Bus client
// library: messaging factory, topic and subscription clients and the brokered message, with only
// the members the code calls. Working broker over the folders of ServiceBus.cs: Send writes the
// message body (DataContractSerializer XML) as a file into every subscription folder of the topic;
// Receive takes the oldest file by renaming it to a lock name, so one receiver gets it; Complete
// deletes it, Abandon renames it back.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;

namespace Microsoft.ServiceBus.Messaging
{
    public class MessagingFactory
    {
        private string _folder;

        public static MessagingFactory Create(Uri address, TokenProvider tokenProvider)
        {
            return new MessagingFactory { _folder = ServiceBusEnvironment.NamespaceFolder(address) };
        }

        public TopicClient CreateTopicClient(string path)
        {
            return new TopicClient(Path.Combine(_folder, path));
        }

        public SubscriptionClient CreateSubscriptionClient(string topicPath, string name)
        {
            return new SubscriptionClient(Path.Combine(_folder, topicPath, name));
        }

        // The folder broker holds no connection, so there is nothing to close.
        public void Close()
        {
        }
    }

    public class TopicClient
    {
        private readonly string _folder;

        internal TopicClient(string folder)
        {
            _folder = folder;
        }

        public void Send(BrokeredMessage message)
        {
            // File names sort oldest first; the temporary name keeps receivers off half-written files.
            string name = DateTime.UtcNow.Ticks.ToString("D19") + "-" + Guid.NewGuid().ToString("N");
            foreach (string subscription in Directory.GetDirectories(_folder))
            {
                string temp = Path.Combine(subscription, name + ".tmp");
                File.WriteAllBytes(temp, message.Body);
                File.Move(temp, Path.Combine(subscription, name + ".msg"));
            }
        }
    }

    public class SubscriptionClient
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(1);
        private readonly string _folder;

        internal SubscriptionClient(string folder)
        {
            _folder = folder;
        }

        public BrokeredMessage Receive()
        {
            DateTime end = DateTime.UtcNow + Wait;
            while (true)
            {
                foreach (string file in Directory.GetFiles(_folder, "*.msg").OrderBy(f => f, StringComparer.Ordinal))
                {
                    string locked = file + "." + Guid.NewGuid().ToString("N") + ".lock";
                    try
                    {
                        File.Move(file, locked);
                    }
                    catch (IOException)
                    {
                        continue; // another receiver took it
                    }
                    return new BrokeredMessage { Body = File.ReadAllBytes(locked), _file = file, _locked = locked };
                }
                if (DateTime.UtcNow >= end) return null;
                Thread.Sleep(50);
            }
        }

        public void Close()
        {
        }
    }

    public class BrokeredMessage
    {
        internal byte[] Body;
        internal string _file;
        internal string _locked;

        public BrokeredMessage()
        {
        }

        public BrokeredMessage(object serializableObject)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(serializableObject.GetType()).WriteObject(stream, serializableObject);
                Body = stream.ToArray();
            }
        }

        public T GetBody<T>()
        {
            using (var stream = new MemoryStream(Body))
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
        }

        public void Complete()
        {
            if (_locked == null) return;
            File.Delete(_locked);
            _locked = null;
        }

        public void Abandon()
        {
            if (_locked == null) return;
            File.Move(_locked, _file);
            _locked = null;
        }
    }
}
