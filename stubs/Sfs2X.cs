// Replacement for the SmartFoxServer 2X client (Sfs2X): the calls that the game makes. Send hands an
// extension request to the in-process GameServer stand-in; its reply is queued and delivered as an
// EXTENSION_RESPONSE on the next ProcessEvents. Connect fails when no stand-in server was started.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
    public class SmartFox
    {
        readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        readonly Queue<BaseEvent> events = new Queue<BaseEvent>();

        public bool IsConnected { get; private set; }

        /// <summary>For the host: a reply is waiting for ProcessEvents.</summary>
        public bool Pending
        {
            get { return events.Count > 0; }
        }

        public void Connect(string host, int port)
        {
            // Connects at once here, unlike the SmartFox client, where Connect is asynchronous and
            // IsConnected turns true only after the CONNECTION event.
            IsConnected = GameServer.Running;
        }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            listeners.TryGetValue(eventType, out current);
            listeners[eventType] = current + listener;
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            if (listeners.TryGetValue(eventType, out current)) listeners[eventType] = current - listener;
        }

        public void Send(ExtensionRequest request)
        {
            ISFSObject reply = GameServer.Handle(request.Cmd, request.Params);
            var evt = new BaseEvent();
            evt.Type = SFSEvent.EXTENSION_RESPONSE;
            evt.Params = new Dictionary<string, object> { { "cmd", request.Cmd }, { "params", reply } };
            events.Enqueue(evt);
        }

        /// <summary>Delivers the replies queued before this call.</summary>
        public void ProcessEvents()
        {
            for (int n = events.Count; n > 0; n--)
            {
                BaseEvent evt = events.Dequeue();
                EventListenerDelegate listener;
                if (listeners.TryGetValue(evt.Type, out listener) && listener != null) listener(evt);
            }
        }
    }
}

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public string Type;
        public Dictionary<string, object> Params;
    }

    public class SFSEvent : BaseEvent
    {
        public const string EXTENSION_RESPONSE = "extensionResponse";
    }
}

namespace Sfs2X.Requests
{
    public class ExtensionRequest
    {
        public readonly string Cmd;
        public readonly ISFSObject Params;

        public ExtensionRequest(string extCmd, ISFSObject parameters)
        {
            Cmd = extCmd;
            Params = parameters;
        }
    }
}

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        bool GetBool(string key);
        double GetDouble(string key);
        string GetUtfString(string key);
        double[] GetDoubleArray(string key);
        string[] GetUtfStringArray(string key);
        void PutBool(string key, bool value);
        void PutDouble(string key, double value);
        void PutUtfString(string key, string value);
        void PutDoubleArray(string key, double[] value);
        void PutUtfStringArray(string key, string[] value);
    }

    /// <summary>A missing key, or one of another type, reads as the type's default.</summary>
    public class SFSObject : ISFSObject
    {
        readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static SFSObject NewInstance()
        {
            return new SFSObject();
        }

        T Get<T>(string key)
        {
            object value;
            return data.TryGetValue(key, out value) && value is T ? (T)value : default(T);
        }

        public bool ContainsKey(string key)
        {
            return data.ContainsKey(key);
        }

        public bool GetBool(string key)
        {
            return Get<bool>(key);
        }

        public double GetDouble(string key)
        {
            return Get<double>(key);
        }

        public string GetUtfString(string key)
        {
            return Get<string>(key);
        }

        public double[] GetDoubleArray(string key)
        {
            return Get<double[]>(key);
        }

        public string[] GetUtfStringArray(string key)
        {
            return Get<string[]>(key);
        }

        public void PutBool(string key, bool value)
        {
            data[key] = value;
        }

        public void PutDouble(string key, double value)
        {
            data[key] = value;
        }

        public void PutUtfString(string key, string value)
        {
            data[key] = value;
        }

        public void PutDoubleArray(string key, double[] value)
        {
            data[key] = value;
        }

        public void PutUtfStringArray(string key, string[] value)
        {
            data[key] = value;
        }

        public override string ToString()
        {
            return "{" + string.Join(", ", data.Select(p => p.Key + "=" + (p.Value is System.Array ? "[" + string.Join(",", ((System.Array)p.Value).Cast<object>()) + "]" : p.Value))) + "}";
        }
    }
}
