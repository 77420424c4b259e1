// Stand-in for the Unity engine's low-level network transport (UnityEngine.Networking.NetworkTransport): a small
// working replacement over UDP. Every address is taken as 127.0.0.1, so two games on one machine can meet; loopback
// loses no datagram, so the reliable channel is sent as it is.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
    public enum QosType { Reliable }
    public enum NetworkEventType { DataEvent, ConnectEvent, DisconnectEvent, Nothing }
    public enum NetworkError { Ok, WrongHost, WrongConnection, Timeout, MessageToLong }

    public class ConnectionConfig
    {
        internal readonly List<QosType> channels = new List<QosType>();
        public byte AddChannel(QosType q) { channels.Add(q); return (byte)(channels.Count - 1); }
    }
    public class HostTopology
    {
        /// <summary>
        /// The config and its channel list are dropped here, so channels never reach the host. In
        /// Unity, the topology carries the config that defines each connection's channels.
        /// </summary>
        public HostTopology(ConnectionConfig config, int maxDefaultConnections) { MaxDefaultConnections = maxDefaultConnections; }
        public int MaxDefaultConnections { get; }
    }

    public static class NetworkTransport
    {
        // Datagram: kind (1 connect, 2 accept, 3 data, 4 disconnect), sender's connection id (int),
        // receiver's connection id (int), channel (byte), payload.
        const byte Connect_ = 1, Accept = 2, Data = 3, Disconnect_ = 4;
        class Conn { public IPEndPoint remote; public int remoteId; }
        class Host
        {
            public UdpClient udp;
            public int maxConns, nextConn = 1;
            public readonly Dictionary<int, Conn> conns = new Dictionary<int, Conn>();
            public readonly Queue<(NetworkEventType type, int conn, int channel, byte[] data)> events = new Queue<(NetworkEventType, int, int, byte[])>();
        }
        static readonly Dictionary<int, Host> hosts = new Dictionary<int, Host>();
        static int nextHost;

        /// <summary>
        /// This does nothing in this stub, and hosts open their sockets in AddHost. Unity requires
        /// Init before any other transport call.
        /// </summary>
        public static void Init() { }
        public static void Shutdown() { foreach (var h in hosts.Values) h.udp?.Dispose(); hosts.Clear(); }

        public static int AddHost(HostTopology topology, int port) => AddHost(topology, port, null);
        public static int AddHost(HostTopology topology, int port, string ip)
        {
            UdpClient u;
            try { u = new UdpClient(new IPEndPoint(IPAddress.Loopback, port)); }
            catch (SocketException e) { Debug.LogError("NetworkTransport.AddHost: " + e.Message); return -1; }
            hosts[nextHost] = new Host { udp = u, maxConns = topology.MaxDefaultConnections };
            return nextHost++;
        }
        // No WebSocket listener: a host that never receives anything.
        public static int AddWebsocketHost(HostTopology topology, int port, string ip)
        {
            hosts[nextHost] = new Host { maxConns = topology.MaxDefaultConnections };
            return nextHost++;
        }

        /// <summary>
        /// In this stub, exceptionConnectionId is ignored.
        /// </summary>
        public static int Connect(int hostId, string address, int port, int exceptionConnectionId, out byte error)
        {
            if (!hosts.TryGetValue(hostId, out var h) || h.udp == null) { error = (byte)NetworkError.WrongHost; return 0; }
            int id = h.nextConn++;
            var c = new Conn { remote = new IPEndPoint(IPAddress.Loopback, port) };
            h.conns[id] = c;
            error = (byte)Put(h, c, Connect_, id, 0, 0, null, 0);
            return id;
        }
        public static bool Disconnect(int hostId, int connectionId, out byte error)
        {
            error = (byte)NetworkError.WrongConnection;
            if (!hosts.TryGetValue(hostId, out var h) || !h.conns.Remove(connectionId, out var c)) return false;
            error = (byte)Put(h, c, Disconnect_, connectionId, c.remoteId, 0, null, 0);
            return true;
        }
        // Only meaningful for relay hosts; for a plain host there is nothing to do.
        public static void DisconnectNetworkHost(int hostId, out byte error) => error = (byte)(hosts.ContainsKey(hostId) ? NetworkError.Ok : NetworkError.WrongHost);

        /// <summary>
        /// channelId is not checked against any configured channel and is written as one byte, so
        /// an id above 255 wraps. Unity rejects an unknown channel with a WrongChannel error, which
        /// this stub's error enum lacks.
        /// </summary>
        public static bool Send(int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error)
        {
            if (!hosts.TryGetValue(hostId, out var h)) { error = (byte)NetworkError.WrongHost; return false; }
            if (!h.conns.TryGetValue(connectionId, out var c)) { error = (byte)NetworkError.WrongConnection; return false; }
            error = (byte)Put(h, c, Data, connectionId, c.remoteId, channelId, buffer, size);
            return error == 0;
        }

        static NetworkError Put(Host h, Conn c, byte kind, int from, int to, int channel, byte[] data, int size)
        {
            var d = new byte[10 + size];
            d[0] = kind;
            BitConverter.GetBytes(from).CopyTo(d, 1);
            BitConverter.GetBytes(to).CopyTo(d, 5);
            d[9] = (byte)channel;
            if (size > 0) Array.Copy(data, 0, d, 10, size);
            try { h.udp.Send(d, d.Length, c.remote); return NetworkError.Ok; }
            catch (SocketException) { return NetworkError.Timeout; }
        }

        static void Poll(Host h)
        {
            if (h.udp == null) return;
            while (true)
            {
                byte[] d; IPEndPoint from = null;
                try { if (h.udp.Available == 0) return; d = h.udp.Receive(ref from); }
                catch (SocketException) { continue; } // a port that answered "unreachable"
                catch (ObjectDisposedException) { return; }
                if (d.Length < 10) continue;
                int src = BitConverter.ToInt32(d, 1), dst = BitConverter.ToInt32(d, 5);
                switch (d[0])
                {
                    case Connect_:
                        if (h.conns.Count >= h.maxConns) break;
                        int id = h.nextConn++;
                        var c = new Conn { remote = from, remoteId = src };
                        h.conns[id] = c;
                        Put(h, c, Accept, id, src, 0, null, 0);
                        h.events.Enqueue((NetworkEventType.ConnectEvent, id, 0, null));
                        break;
                    case Accept:
                        if (h.conns.TryGetValue(dst, out var a) && a.remoteId == 0) { a.remoteId = src; h.events.Enqueue((NetworkEventType.ConnectEvent, dst, 0, null)); }
                        break;
                    case Data:
                        if (h.conns.ContainsKey(dst)) h.events.Enqueue((NetworkEventType.DataEvent, dst, d[9], d[10..]));
                        break;
                    case Disconnect_:
                        if (h.conns.Remove(dst)) h.events.Enqueue((NetworkEventType.DisconnectEvent, dst, 0, null));
                        break;
                }
            }
        }

        public static NetworkEventType Receive(out int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
        {
            foreach (var kv in hosts)
            {
                Poll(kv.Value);
                if (kv.Value.events.Count > 0) return Deliver(kv.Key, out hostId, out connectionId, out channelId, buffer, bufferSize, out receivedSize, out error);
            }
            hostId = -1; connectionId = channelId = receivedSize = 0; error = 0;
            return NetworkEventType.Nothing;
        }
        static NetworkEventType Deliver(int host, out int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
        {
            var e = hosts[host].events.Dequeue();
            hostId = host; connectionId = e.conn; channelId = e.channel; error = 0; receivedSize = 0;
            if (e.data != null)
            {
                receivedSize = e.data.Length;
                if (receivedSize > bufferSize || receivedSize > buffer.Length) { error = (byte)NetworkError.MessageToLong; return e.type; }
                Array.Copy(e.data, buffer, receivedSize);
            }
            return e.type;
        }
        internal static void Reset() => Shutdown();
    }
}
