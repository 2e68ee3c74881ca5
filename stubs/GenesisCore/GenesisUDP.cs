// Stand-in for the Genesis UDP network library, written from its callers: connections, logins
// and commands as UDP datagrams on System.Net.Sockets, one packet a datagram.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace GenesisCore
{
    internal class GenesisUDP : IGenesisUDP
    {
        // Packet kinds, the first byte of each datagram.
        private const byte CONNECT = 1, ACCEPT = 2, REFUSE = 3, COMMAND = 4, AUTH = 5, DISCONNECT = 6;
        private const int REQUEST_TIMEOUT_MS = 3000;
        private const string CLOSED = "Connection closed";

        private class Request
        {
            public string id;
            public string ip;
            public int port;
            public Timer timer;
        }

        private class Connection : IConnection
        {
            private GenesisUDP owner;
            public EndPoint remote;
            public string RequestID { get; private set; }

            public Connection(GenesisUDP owner, EndPoint remote, string requestId)
            {
                this.owner = owner;
                this.remote = remote;
                RequestID = requestId;
            }

            public void SendUnreliableCommand(byte flags, string opcode, string[] fields)
            {
                owner.Send(owner.current(), remote, COMMAND, w =>
                {
                    w.Write(opcode);
                    w.Write(fields == null ? -1 : fields.Length);
                    if (fields != null)
                        foreach (string f in fields)
                        {
                            w.Write(f == null);
                            w.Write(f ?? "");
                        }
                });
            }

            public void SendAuthFeedback(bool accepted, string reason)
            {
                owner.Send(owner.current(), remote, AUTH, w => { w.Write(accepted); w.Write(reason ?? ""); });
                if (!accepted)
                    owner.Disconnect(this, reason);
            }
        }

        private readonly object sync = new object();
        private Socket socket;
        private Dictionary<EndPoint, Connection> connections = new Dictionary<EndPoint, Connection>();
        private Dictionary<EndPoint, Request> requests = new Dictionary<EndPoint, Request>();

        public event ListenHandler OnListenStateChanged;
        public event SendLoginHandler OnLoginRequested;
        public event AuthenticatedHandler OnAuthFeedback;
        public event ConnectionStateChangeHandler OnConnectionStateChanged;
        public event IncomingCommandHandler OnCommandReceived;
        public event ConnectionAuthHandler OnConnectionAuth;
        public event SocketErrorHandler OnSocketError;
        public event RequestTimedOutHandler OnConnectionRequestTimedOut;

        public string[] GetLocalAddresses()
        {
            List<string> list = new List<string> { "127.0.0.1" };
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                foreach (UnicastIPAddressInformation a in ni.GetIPProperties().UnicastAddresses)
                    if (a.Address.AddressFamily == AddressFamily.InterNetwork && !list.Contains(a.Address.ToString()))
                        list.Add(a.Address.ToString());
            return list.ToArray();
        }

        /// <summary>
        /// Binds, then receives on a background thread, which first raises OnListenStateChanged.
        /// A bind failure raises OnSocketError instead.
        /// </summary>
        public void StartListen(string ip, int port)
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try
            {
                // Mono shares the port by default; a port in use must fail here.
                s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
                s.Bind(new IPEndPoint(IPAddress.Parse(ip), port));
            }
            catch (SocketException ex)
            {
                s.Close();
                if (OnSocketError != null) OnSocketError(this, new SocketEventArgs(ex.Message, ex.ErrorCode));
                return;
            }
            lock (sync) socket = s;
            Thread t = new Thread(() => Receive(s));
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Tells each peer, closes the socket and raises the closing events on the caller's
        /// thread. It does not wait for the receive thread, which raises nothing afterwards.
        /// </summary>
        public void StopListen()
        {
            Socket s;
            List<Connection> closed;
            lock (sync)
            {
                s = socket;
                if (s == null) return;
                socket = null;
                closed = new List<Connection>(connections.Values);
                connections.Clear();
                foreach (Request q in requests.Values) q.timer.Dispose();
                requests.Clear();
            }
            foreach (Connection c in closed)
                Send(s, c.remote, DISCONNECT, w => w.Write(CLOSED));
            s.Close();
            foreach (Connection c in closed)
                if (OnConnectionStateChanged != null) OnConnectionStateChanged(this, new ConnectionStateChangeEventArgs(false, c, CLOSED));
            if (OnListenStateChanged != null) OnListenStateChanged(this, new ListenEventArgs(false));
        }

        public void RequestConnect(ref string ip, int port, ref string requestId)
        {
            Socket s = current();
            if (s == null) return;
            EndPoint to = new IPEndPoint(IPAddress.Parse(ip), port);
            Request q = new Request { id = Guid.NewGuid().ToString(), ip = ip, port = port };
            requestId = q.id;
            lock (sync)
            {
                Request old;
                if (requests.TryGetValue(to, out old)) old.timer.Dispose();
                requests[to] = q;
                q.timer = new Timer(_ => TimedOut(s, to, q), null, REQUEST_TIMEOUT_MS, Timeout.Infinite);
            }
            Send(s, to, CONNECT, w => w.Write(q.id));
        }

        private Socket current()
        {
            lock (sync) return socket;
        }

        /// <summary>
        /// Runs a raise only while s is still the listening socket, so that nothing is raised
        /// after StopListen.
        /// </summary>
        private void Raise(Socket s, Action raise)
        {
            if (current() == s) raise();
        }

        private void Send(Socket s, EndPoint to, byte kind, Action<BinaryWriter> body)
        {
            if (s == null) return;
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(kind);
            body(w);
            w.Flush();
            try
            {
                s.SendTo(ms.GetBuffer(), (int)ms.Length, SocketFlags.None, to);
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Disconnect(Connection c, string reason)
        {
            Socket s = current();
            lock (sync)
                if (!connections.Remove(c.remote)) return;
            Send(s, c.remote, DISCONNECT, w => w.Write(reason ?? ""));
            Raise(s, () => { if (OnConnectionStateChanged != null) OnConnectionStateChanged(this, new ConnectionStateChangeEventArgs(false, c, reason)); });
        }

        private void TimedOut(Socket s, EndPoint to, Request q)
        {
            lock (sync)
            {
                Request cur;
                if (!requests.TryGetValue(to, out cur) || cur != q) return;
                requests.Remove(to);
            }
            q.timer.Dispose();
            Raise(s, () => { if (OnConnectionRequestTimedOut != null) OnConnectionRequestTimedOut(this, new RequestTimedOutEventArgs(q.ip, q.port)); });
        }

        private void Receive(Socket s)
        {
            Raise(s, () => { if (OnListenStateChanged != null) OnListenStateChanged(this, new ListenEventArgs(true)); });
            byte[] buf = new byte[65536];
            while (current() == s)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n;
                try
                {
                    n = s.ReceiveFrom(buf, ref from);
                }
                catch (SocketException) { continue; }
                catch (ObjectDisposedException) { return; }
                try
                {
                    Handle(s, from, new BinaryReader(new MemoryStream(buf, 0, n)));
                }
                catch (Exception ex)
                {
                    if (current() == s) Console.Error.WriteLine(ex);
                }
            }
        }

        private void Handle(Socket s, EndPoint from, BinaryReader r)
        {
            byte kind = r.ReadByte();
            Connection c;
            lock (sync) connections.TryGetValue(from, out c);
            switch (kind)
            {
                case CONNECT:
                {
                    string id = r.ReadString();
                    ConnectionAuthEventArgs auth = new ConnectionAuthEventArgs();
                    Raise(s, () => { if (OnConnectionAuth != null) OnConnectionAuth(this, auth); });
                    if (!auth.AllowConnection)
                    {
                        Send(s, from, REFUSE, w => { w.Write(id); w.Write(auth.DisallowReason ?? ""); });
                        return;
                    }
                    c = new Connection(this, from, id);
                    lock (sync) connections[from] = c;
                    Send(s, from, ACCEPT, w => w.Write(id));
                    Raise(s, () => { if (OnConnectionStateChanged != null) OnConnectionStateChanged(this, new ConnectionStateChangeEventArgs(true, c, null)); });
                    return;
                }
                case ACCEPT:
                case REFUSE:
                {
                    string id = r.ReadString();
                    Request q;
                    lock (sync)
                    {
                        if (!requests.TryGetValue(from, out q) || q.id != id) return;
                        requests.Remove(from);
                    }
                    q.timer.Dispose();
                    if (kind == REFUSE)
                    {
                        string reason = r.ReadString();
                        Raise(s, () => { if (OnLoginRequested != null) OnLoginRequested(this, new LoginSendEventArgs(false, null, reason)); });
                        return;
                    }
                    c = new Connection(this, from, id);
                    lock (sync) connections[from] = c;
                    Raise(s, () => { if (OnConnectionStateChanged != null) OnConnectionStateChanged(this, new ConnectionStateChangeEventArgs(true, c, null)); });
                    Raise(s, () => { if (OnLoginRequested != null) OnLoginRequested(this, new LoginSendEventArgs(true, c, null)); });
                    return;
                }
                case COMMAND:
                {
                    if (c == null) return;
                    string opcode = r.ReadString();
                    int count = r.ReadInt32();
                    string[] fields = count < 0 ? null : new string[count];
                    for (int i = 0; i < count; i++)
                    {
                        bool isNull = r.ReadBoolean();
                        string f = r.ReadString();
                        fields[i] = isNull ? null : f;
                    }
                    Raise(s, () => { if (OnCommandReceived != null) OnCommandReceived(this, new CommandEventArgs(c, new Command(opcode, fields))); });
                    return;
                }
                case AUTH:
                {
                    if (c == null) return;
                    bool accepted = r.ReadBoolean();
                    string reason = r.ReadString();
                    Raise(s, () => { if (OnAuthFeedback != null) OnAuthFeedback(this, new AuthenticatedEventArgs(accepted, c, reason)); });
                    return;
                }
                case DISCONNECT:
                {
                    lock (sync)
                        if (c == null || !connections.Remove(from)) return;
                    string reason = r.ReadString();
                    Raise(s, () => { if (OnConnectionStateChanged != null) OnConnectionStateChanged(this, new ConnectionStateChangeEventArgs(false, c, reason)); });
                    return;
                }
            }
        }
    }
}
