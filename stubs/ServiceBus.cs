// Stand-in for Microsoft.ServiceBus.Messaging of WindowsAzure.ServiceBus (not served; Azure is not reachable here): an Event Hub
// client that keeps each event locally instead of sending it: in EventHubClient.Sent (in memory) and as a JSON line in
// App_Data/eventhub.log ({"time", "endpoint", "eventHub", "body"}; the body as text when it is UTF-8).
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using Newtonsoft.Json;

namespace Microsoft.ServiceBus.Messaging
{
    public class EventData
    {
        private readonly byte[] _body;

        public EventData(byte[] byteArray)
        {
            _body = byteArray ?? throw new ArgumentNullException(nameof(byteArray));
        }

        public byte[] GetBytes() => (byte[])_body.Clone();
    }

    // An event as it was sent.
    public class SentEvent
    {
        [JsonProperty("time")]
        public DateTime Time { get; set; }

        [JsonProperty("endpoint")]
        public string Endpoint { get; set; }

        [JsonProperty("eventHub")]
        public string EventHub { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }
    }

    public class EventHubClient
    {
        private static readonly List<SentEvent> SentEvents = new List<SentEvent>();

        private readonly string _endpoint;
        private bool _closed;

        private EventHubClient(string endpoint, string path)
        {
            _endpoint = endpoint;
            Path = path;
        }

        public string Path { get; }

        // Everything sent since the program started, oldest first.
        public static IReadOnlyList<SentEvent> Sent
        {
            get
            {
                lock (SentEvents)
                {
                    return SentEvents.ToArray();
                }
            }
        }

        // Connection string format: Endpoint=sb://NAME.servicebus.windows.net/;SharedAccessKeyName=KEY_NAME;SharedAccessKey=KEY
        public static EventHubClient CreateFromConnectionString(string connectionString, string path)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("The connection string is empty.", nameof(connectionString));
            }
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("The event hub path is empty.", nameof(path));
            }
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object endpoint;
            if (!builder.TryGetValue("Endpoint", out endpoint))
            {
                throw new ArgumentException("The connection string has no Endpoint.", nameof(connectionString));
            }
            return new EventHubClient(Convert.ToString(endpoint), path);
        }

        public void Send(EventData data)
        {
            if (_closed)
            {
                throw new ObjectDisposedException(nameof(EventHubClient));
            }
            var sent = new SentEvent
            {
                Time = DateTime.UtcNow,
                Endpoint = _endpoint,
                EventHub = Path,
                Body = Encoding.UTF8.GetString(data.GetBytes())
            };
            lock (SentEvents)
            {
                SentEvents.Add(sent);
            }
            Stubs.SiteFiles.Append("eventhub.log", JsonConvert.SerializeObject(sent) + Environment.NewLine);
        }

        public void Close()
        {
            _closed = true;
        }
    }
}
