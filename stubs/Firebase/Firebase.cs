// Stand-in for the Firebase SDK (Analytics, Remote Config, Messaging): analytics prints each event
// with its parameters; remote config keeps the defaults and fetches from a server that has no
// overrides; messaging hands out a made-up token and delivers the push messages the host sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name, value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters) =>
            Console.WriteLine("Analytics: " + name + string.Concat(parameters.Select(p => " " + p.name + "=" + p.value)));
    }
}

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }

    public enum FetchFailureReason { Invalid, Throttled, Error }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus = LastFetchStatus.Pending;
        public FetchFailureReason LastFetchFailureReason;
        public DateTime ThrottledEndTime;
    }

    public struct ConfigValue
    {
        public object Value;
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
        static Dictionary<string, object> fetched, active = new Dictionary<string, object>();

        public static ConfigInfo Info { get; private set; } = new ConfigInfo();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            foreach (var pair in values)
                defaults[pair.Key] = pair.Value;
            Console.WriteLine("RemoteConfig: defaults set (" + string.Join(", ", values.Keys) + ")");
        }

        /// <summary>The server has no overrides: the fetch succeeds with no values.</summary>
        public static Task FetchAsync()
        {
            fetched = new Dictionary<string, object>();
            Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Success };
            Console.WriteLine("RemoteConfig: fetched");
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            if (fetched == null)
                return false;
            active = fetched;
            fetched = null;
            Console.WriteLine("RemoteConfig: activated");
            return true;
        }

        public static ConfigValue GetValue(string key, string configNamespace) =>
            new ConfigValue { Value = active.TryGetValue(key, out object v) ? v : defaults.TryGetValue(key, out v) ? v : null };
    }
}

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; internal set; }
    }

    public class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; internal set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; internal set; }
    }

    public static class FirebaseMessaging
    {
        static EventHandler<MessageReceivedEventArgs> messageReceived;

        /// <summary>A handler gets a made-up registration token as soon as it is added.</summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add => value(null, new TokenReceivedEventArgs { Token = Guid.NewGuid().ToString("N") });
            remove { }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived
        {
            add => messageReceived += value;
            remove => messageReceived -= value;
        }

        /// <summary>Delivers a push message with this data to the handlers (the host's call).</summary>
        public static void Deliver(IDictionary<string, string> data) =>
            messageReceived?.Invoke(null, new MessageReceivedEventArgs { Message = new FirebaseMessage { Data = data } });
    }
}
