// Stand-in for Netcode for GameObjects' NetworkManager: host and clients meet over TCP, and each
// process runs its own copy of the game, with no replication.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Unity.Netcode.Transports.UTP;
using UnityEngine;

namespace Unity.Netcode
{
    public class NetworkManager : MonoBehaviour
    {
        private readonly List<TcpClient> sockets = new List<TcpClient>();
        private TcpListener listener;

        public NetworkConfig NetworkConfig = new NetworkConfig();
        /// <summary>
        /// Clients fill this with their own entry here, while Netcode throws when ConnectedClients
        /// is read anywhere but the server.
        /// </summary>
        public readonly Dictionary<ulong, NetworkClient> ConnectedClients = new Dictionary<ulong, NetworkClient>();

        public event Action<ulong> OnClientConnectedCallback;
        public event Action<ulong> OnClientDisconnectCallback;

        public static NetworkManager Singleton { get; private set; }

        public bool IsListening { get; private set; }

        public bool IsServer { get; private set; }

        public bool IsClient { get; private set; }

        public ulong LocalClientId { get; private set; }

        private UnityTransport.ConnectionAddressData Connection => GetComponent<UnityTransport>().ConnectionData;

        private void Awake()
        {
            Singleton = this;
        }

        // The host is the server and client 0; a port in use makes it return false.
        public bool StartHost()
        {
            listener = new TcpListener(IPAddress.Parse(Connection.Address), Connection.Port);
            try
            {
                listener.Start();
            }
            catch (SocketException)
            {
                return false;
            }
            IsListening = IsServer = IsClient = true;
            LocalClientId = 0;
            Accept(listener, SynchronizationContext.Current);
            AddClient(0);
            return true;
        }

        // Each client that connects is sent its id at once; the engine takes it in at its next frame.
        private async void Accept(TcpListener server, SynchronizationContext engine)
        {
            ulong nextClientId = 1;
            while (true)
            {
                TcpClient socket;
                try
                {
                    socket = await server.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                ulong clientId = nextClientId++;
                socket.Client.Send(Encoding.ASCII.GetBytes(clientId + "\n"), SocketFlags.None, out SocketError _);
                engine.Post(_ =>
                {
                    sockets.Add(socket);
                    AddClient(clientId);
                }, null);
            }
        }

        public bool StartClient()
        {
            var socket = new TcpClient();
            sockets.Add(socket);
            IsListening = IsClient = true;
            Join(socket, Connection);
            return true;
        }

        private async void Join(TcpClient socket, UnityTransport.ConnectionAddressData connection)
        {
            try
            {
                await socket.ConnectAsync(connection.Address, connection.Port);
                LocalClientId = ulong.Parse(await new StreamReader(socket.GetStream()).ReadLineAsync());
            }
            catch (Exception)
            {
                if (IsClient)
                {
                    OnClientDisconnectCallback?.Invoke(LocalClientId);
                }
                return;
            }
            AddClient(LocalClientId);
        }

        private void AddClient(ulong clientId)
        {
            // Each process makes its own player copies locally: the host makes one per client, and
            // a client makes only its own. Netcode instead spawns players on the server and
            // replicates them to every client.
            var player = Instantiate(NetworkConfig.PlayerPrefab).GetComponent<NetworkObject>();
            ConnectedClients[clientId] = new NetworkClient { PlayerObject = player };
            player.SpawnAsPlayerObject(clientId);
            OnClientConnectedCallback?.Invoke(clientId);
        }

        public void Shutdown(bool discardMessageQueue = false)
        {
            listener?.Stop();
            foreach (TcpClient socket in sockets)
            {
                socket.Close();
            }
            sockets.Clear();
            IsListening = IsServer = IsClient = false;
        }

        internal override void Kill()
        {
            Shutdown();
            base.Kill();
        }
    }
}
