namespace LANNOTRA
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;

    /// <summary>
    /// The connection to one module: DCON ASCII over TCP to a serial device server, a command
    /// and its answer each ending with CR. It also holds what the windows know of the module.
    /// </summary>
    public class CIO
    {
        /// <summary>
        /// Milliseconds to wait for an answer when the caller gives no timeout.
        /// </summary>
        private const int defaultTimeout = 500;

        /// <summary>
        /// Unanswered commands in a row after which the module counts as lost.
        /// </summary>
        private const int lostAfter = 3;

        public IOModule module;
        public byte TT;
        public byte FF;
        public int useProtocol;
        public int remoteProtocol;
        public bool isRemote;
        public bool isOffline;
        public int slotLocate = -1;
        public int ifDebug;
        public int netAddress;

        private TcpClient client;
        private NetworkStream stream;
        private int unanswered;
        private List<string> exchanges = new List<string>();

        #region public CIO(string hostPort, int address)
        /// <summary>
        /// Connects to hostPort ("host:port"); null makes a CIO that sends nothing, for offline
        /// modules.
        /// </summary>
        public CIO(string hostPort, int address)
        {
            netAddress = address;
            if (hostPort != null)
            {
                int colon = hostPort.LastIndexOf(':');
                client = new TcpClient(hostPort.Substring(0, colon), int.Parse(hostPort.Substring(colon + 1)));
                client.NoDelay = true;
                stream = client.GetStream();
            }
        }
        #endregion public CIO(string hostPort, int address)

        #region public string AA
        /// <summary>
        /// The module address as it stands in commands, two hex digits.
        /// </summary>
        public string AA
        {
            get
            {
                return Utility.Hex(netAddress, 2);
            }
        }
        #endregion public string AA

        #region public string Send(string command, int timeout)
        /// <summary>
        /// Sends command and returns its answer without the CR, or an empty string when none
        /// comes within timeout milliseconds (0: the default). Each exchange is raised as a config
        /// event; a lost connection or the third unanswered command in a row as
        /// ErrorInvalidConfig.
        /// </summary>
        public string Send(string command, int timeout)
        {
            StringBuilder answer = new StringBuilder();
            if (client != null)
            {
                try
                {
                    while (client.Available > 0)
                    {
                        stream.ReadByte();
                    }
                    byte[] data = Encoding.ASCII.GetBytes(command + "\r");
                    stream.Write(data, 0, data.Length);
                    client.ReceiveTimeout = timeout > 0 ? timeout : defaultTimeout;
                    int c;
                    while ((c = stream.ReadByte()) != '\r')
                    {
                        if (c < 0)
                        {
                            throw new IOException("Connection closed");
                        }
                        answer.Append((char)c);
                    }
                }
                catch (IOException exc)
                {
                    answer.Length = 0;
                    SocketException socketExc = exc.InnerException as SocketException;
                    if (socketExc == null || (socketExc.SocketErrorCode != SocketError.TimedOut &&
                        socketExc.SocketErrorCode != SocketError.WouldBlock))
                    {
                        client.Close();
                        client = null;
                        unanswered = lostAfter - 1;
                    }
                }
            }
            string text = answer.ToString();
            if (Utility.LogProtocol)
            {
                exchanges.Add(command + "," + text);
            }
            if (text.Length == 0 || text[0] == '?')
            {
                EventCenter.ConfigEvent(EventCenter.EventLevel.ErrorToConfig, command,
                    text.Length == 0 ? "No answer" : text);
            }
            else
            {
                EventCenter.ConfigEvent(EventCenter.EventLevel.ErrorNormal, command, text);
            }
            unanswered = text.Length == 0 ? unanswered + 1 : 0;
            if (unanswered == lostAfter)
            {
                EventCenter.ConfigEvent(EventCenter.EventLevel.ErrorInvalidConfig, command, "Module lost");
            }
            return text;
        }
        #endregion public string Send(string command, int timeout)

        #region public string Ask(string command, string prefix)
        /// <summary>
        /// Sends command and returns what follows prefix in the answer, or null when the answer
        /// does not start with prefix.
        /// </summary>
        public string Ask(string command, string prefix)
        {
            string answer = Send(command, 0);
            return answer.StartsWith(prefix) ? answer.Substring(prefix.Length) : null;
        }
        #endregion public string Ask(string command, string prefix)

        #region public string ReadModule()
        /// <summary>
        /// Reads name, firmware, configuration and protocol into module, TT, FF and useProtocol,
        /// and returns the configuration as answered, TTCCFF.
        /// </summary>
        public string ReadModule()
        {
            string name = Ask("$" + AA + "M", "!" + AA);
            string firmware = Ask("$" + AA + "F", "!" + AA);
            string config = Ask("$" + AA + "2", "!" + AA);
            string protocol = Ask("$" + AA + "P", "!" + AA);
            if (name == null || firmware == null || config == null)
            {
                throw new IOException("No module answers at address " + AA);
            }
            module = new IOModule(name, firmware);
            TT = Convert.ToByte(config.Substring(0, 2), 16);
            FF = Convert.ToByte(config.Substring(4, 2), 16);
            useProtocol = protocol == null ? 0 : protocol[1] - '0';
            return config;
        }
        #endregion public string ReadModule()

        #region public void SaveServiceCmd(string path, string file, string id)
        /// <summary>
        /// Writes the exchanges kept while Utility.LogProtocol was on to path\file, a CSV file of
        /// module, command and answer.
        /// </summary>
        public void SaveServiceCmd(string path, string file, string id)
        {
            Directory.CreateDirectory(path);
            List<string> lines = new List<string>();
            lines.Add("Module,Command,Answer");
            foreach (string exchange in exchanges)
            {
                lines.Add(id + "," + exchange);
            }
            File.WriteAllLines(Path.Combine(path, file), lines);
        }
        #endregion public void SaveServiceCmd(string path, string file, string id)
    }
}
