// Stand-in for the PubNub C# SDK v4, PubnubApi (not served; the PubNub service is not reachable here): publishing keeps each
// message locally instead of sending it: in Pubnub.Published (in memory) and as a JSON line in App_Data/pubnub.log
// ({"timetoken", "channel", "publishKey", "message"}), then the callback gets the result and an OK status.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PubnubApi
{
    public class PNConfiguration
    {
        public string PublishKey { get; set; }

        public string SubscribeKey { get; set; }

        public bool Secure { get; set; } = true;
    }

    public class PNPublishResult
    {
        public long Timetoken { get; internal set; }
    }

    public class PNStatus
    {
        public bool Error { get; internal set; }

        public int StatusCode { get; internal set; }
    }

    public abstract class PNCallback<T>
    {
        public abstract void OnResponse(T result, PNStatus status);
    }

    public class PNPublishResultExt : PNCallback<PNPublishResult>
    {
        private readonly Action<PNPublishResult, PNStatus> _callback;

        public PNPublishResultExt(Action<PNPublishResult, PNStatus> callback)
        {
            _callback = callback;
        }

        public override void OnResponse(PNPublishResult result, PNStatus status)
        {
            _callback?.Invoke(result, status);
        }
    }

    // A message as it was published.
    public class PublishedMessage
    {
        [JsonProperty("timetoken")]
        public long Timetoken { get; set; }

        [JsonProperty("channel")]
        public string Channel { get; set; }

        [JsonProperty("publishKey")]
        public string PublishKey { get; set; }

        [JsonProperty("message")]
        public JToken Message { get; set; }
    }

    public class Pubnub
    {
        private static readonly List<PublishedMessage> PublishedMessages = new List<PublishedMessage>();
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public Pubnub(PNConfiguration config)
        {
            PNConfig = config;
        }

        public PNConfiguration PNConfig { get; }

        // Everything published since the program started, oldest first.
        public static IReadOnlyList<PublishedMessage> Published
        {
            get
            {
                lock (PublishedMessages)
                {
                    return PublishedMessages.ToArray();
                }
            }
        }

        public PublishOperation Publish() => new PublishOperation(this);

        internal PublishedMessage Keep(string channel, object message)
        {
            var published = new PublishedMessage
            {
                // PubNub time tokens count 100-nanosecond units since 1970.
                Timetoken = (DateTime.UtcNow - Epoch).Ticks,
                Channel = channel,
                PublishKey = PNConfig.PublishKey,
                Message = message == null ? JValue.CreateNull() : JToken.FromObject(message)
            };
            lock (PublishedMessages)
            {
                PublishedMessages.Add(published);
            }
            Stubs.SiteFiles.Append("pubnub.log", JsonConvert.SerializeObject(published) + Environment.NewLine);
            return published;
        }
    }

    public class PublishOperation
    {
        private readonly Pubnub _pubnub;
        private string _channel;
        private object _message;

        internal PublishOperation(Pubnub pubnub)
        {
            _pubnub = pubnub;
        }

        public PublishOperation Channel(string channel)
        {
            _channel = channel;
            return this;
        }

        public PublishOperation Message(object message)
        {
            _message = message;
            return this;
        }

        public void Async(PNCallback<PNPublishResult> callback)
        {
            // The callback runs on the caller's thread before Async returns, and it always gets an
            // OK status with code 200, even for a null channel; the SDK sends over the network and
            // reports when the request completes, with an error status on failure.
            var published = _pubnub.Keep(_channel, _message);
            callback?.OnResponse(new PNPublishResult { Timetoken = published.Timetoken }, new PNStatus { Error = false, StatusCode = 200 });
        }
    }
}
