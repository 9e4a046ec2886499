using UnityEngine;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Scripts.Network
{
    /// <summary>
    /// Holds the game server connection. Its Update processes the connection's events, so replies
    /// arrive between frames.
    /// </summary>
    public class ConnectionManager : MonoBehaviour
    {
        public static SmartFox Connection;

        static ConnectionManager m_Instance;

        public static bool IsInitialized
        {
            get { return Connection != null && Connection.IsConnected; }
        }

        public static void Connect(string host, int port)
        {
            // One host object is made on the first Connect and reused, and its Update drives every
            // later connection.
            if (m_Instance == null)
            {
                var go = new GameObject();
                go.name = "ConnectionManager";
                m_Instance = go.AddComponent<ConnectionManager>();
            }
            // Each call replaces Connection, so listeners added to the previous one no longer
            // fire.
            Connection = new SmartFox();
            Connection.Connect(host, port);
            if (!Connection.IsConnected)
            {
                Debug.Log("Connection failed: " + host + ":" + port);
            }
        }

        public static void SendRequest(string cmd, ISFSObject pms)
        {
            // Connection is null until Connect has run.
            Connection.Send(new ExtensionRequest(cmd, pms));
        }

        void Update()
        {
            if (Connection != null)
            {
                Connection.ProcessEvents();
            }
        }
    }
}
