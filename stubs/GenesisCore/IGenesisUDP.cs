// Stand-in for the Genesis UDP network library's interfaces, events and event arguments,
// written from their callers.
namespace GenesisCore
{
    public delegate void ListenHandler(object o, ListenEventArgs e);
    public delegate void SendLoginHandler(object o, LoginSendEventArgs e);
    public delegate void AuthenticatedHandler(object o, AuthenticatedEventArgs e);
    public delegate void ConnectionStateChangeHandler(object o, ConnectionStateChangeEventArgs e);
    public delegate void IncomingCommandHandler(object o, CommandEventArgs e);
    public delegate void ConnectionAuthHandler(object o, ConnectionAuthEventArgs e);
    public delegate void SocketErrorHandler(object o, SocketEventArgs e);
    public delegate void RequestTimedOutHandler(object o, RequestTimedOutEventArgs e);

    public interface IGenesisUDP
    {
        event ListenHandler OnListenStateChanged;
        /// <summary>
        /// The answer to RequestConnect: Connected with the new ServerConnection, or the Reason
        /// of a refusal.
        /// </summary>
        event SendLoginHandler OnLoginRequested;
        /// <summary>
        /// The answer to the login command (OPCODE_LOGINDETAILS).
        /// </summary>
        event AuthenticatedHandler OnAuthFeedback;
        event ConnectionStateChangeHandler OnConnectionStateChanged;
        event IncomingCommandHandler OnCommandReceived;
        /// <summary>
        /// Asks the listening side whether to accept a connection request.
        /// </summary>
        event ConnectionAuthHandler OnConnectionAuth;
        event SocketErrorHandler OnSocketError;
        event RequestTimedOutHandler OnConnectionRequestTimedOut;

        /// <summary>
        /// This machine's IPv4 addresses, 127.0.0.1 first.
        /// </summary>
        string[] GetLocalAddresses();
        void StartListen(string ip, int port);
        void StopListen();
        /// <summary>
        /// Asks ip:port for a connection. requestId is set to the new request's id, and ip to the
        /// address the name resolved to.
        /// </summary>
        void RequestConnect(ref string ip, int port, ref string requestId);
    }

    public interface IConnection
    {
        /// <summary>
        /// The id of the request that opened this connection.
        /// </summary>
        string RequestID { get; }
        /// <summary>
        /// Sends a command. Null fields arrive as null, an empty array as empty.
        /// </summary>
        void SendUnreliableCommand(byte flags, string opcode, string[] fields);
        /// <summary>
        /// The listening side's answer to a login; a refused peer is then disconnected with the
        /// reason.
        /// </summary>
        void SendAuthFeedback(bool accepted, string reason);
    }

    public class Command
    {
        public string OPCode { get; private set; }
        public string[] Fields { get; private set; }

        public Command(string opcode, string[] fields)
        {
            OPCode = opcode;
            Fields = fields;
        }
    }

    public class ListenEventArgs : System.EventArgs
    {
        public bool Listening { get; private set; }

        public ListenEventArgs(bool listening)
        {
            Listening = listening;
        }
    }

    public class LoginSendEventArgs : System.EventArgs
    {
        public bool Connected { get; private set; }
        public IConnection ServerConnection { get; private set; }
        public string Reason { get; private set; }

        public LoginSendEventArgs(bool connected, IConnection serverConnection, string reason)
        {
            Connected = connected;
            ServerConnection = serverConnection;
            Reason = reason;
        }
    }

    public class AuthenticatedEventArgs : System.EventArgs
    {
        public bool Accepted { get; private set; }
        public IConnection ServerConnection { get; private set; }
        public string Reason { get; private set; }

        public AuthenticatedEventArgs(bool accepted, IConnection serverConnection, string reason)
        {
            Accepted = accepted;
            ServerConnection = serverConnection;
            Reason = reason;
        }
    }

    public class ConnectionStateChangeEventArgs : System.EventArgs
    {
        public bool Connected { get; private set; }
        public IConnection Connection { get; private set; }
        public string Disconnect_Reason { get; private set; }

        public ConnectionStateChangeEventArgs(bool connected, IConnection connection, string reason)
        {
            Connected = connected;
            Connection = connection;
            Disconnect_Reason = reason;
        }
    }

    public class CommandEventArgs : System.EventArgs
    {
        /// <summary>
        /// The connection the command came on.
        /// </summary>
        public IConnection Connection { get; private set; }
        public Command SentCommand { get; private set; }

        public CommandEventArgs(IConnection connection, Command sentCommand)
        {
            Connection = connection;
            SentCommand = sentCommand;
        }
    }

    public class ConnectionAuthEventArgs : System.EventArgs
    {
        public bool AllowConnection = true;
        public string DisallowReason;
    }

    public class SocketEventArgs : System.EventArgs
    {
        public string Message { get; private set; }
        public int ErrorCode { get; private set; }

        public SocketEventArgs(string message, int errorCode)
        {
            Message = message;
            ErrorCode = errorCode;
        }
    }

    public class RequestTimedOutEventArgs : System.EventArgs
    {
        public string ServerIP { get; private set; }
        public int ServerPort { get; private set; }

        public RequestTimedOutEventArgs(string serverIP, int serverPort)
        {
            ServerIP = serverIP;
            ServerPort = serverPort;
        }
    }
}
