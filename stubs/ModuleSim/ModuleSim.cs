// ModuleSim stands in for the DCON I/O module, a device: a loopback TCP server that keeps one
// module's state and answers the DCON commands that the window sends. It is not the device's
// firmware and is not shipped with the window.
namespace LANNOTRA
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// One simulated module of the module table. Options and standard-input lines are key=value:
    /// addr, tt, cc, ff (hex, the configuration); protocol (0 DCON, 1 Modbus RTU); init (1: INIT,
    /// a new baud rate is taken); wdt (hex timeout in 0.1 s, enables the host watchdog); type (hex
    /// code of every AO channel); di, do (hex bits; a di line once running latches the edges and
    /// counts the rising ones); ai (N:value, AI channel N in its unit; beyond its limits it is in
    /// alarm, and on models with AI channels DO n follows the alarm of AI channel n); sw, rotary
    /// (hex, the DIP switches).
    /// </summary>
    public class ModuleSim
    {
        private readonly object state = new object();
        private readonly IOModule module;
        private TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();

        private int address = 1;
        private byte tt = 0x30;
        private byte cc = 0x06;
        private byte ff;
        private int protocol;
        private bool init;

        /// <summary>
        /// Per AO channel: the data last written, and the power-on and safe values.
        /// </summary>
        private string[] aoData;
        private string[] powerOn;
        private string[] safeValue;

        /// <summary>
        /// Channel type codes, AI channels first, then AO channels.
        /// </summary>
        private byte[] typeCodes;

        private double[] aiValues;
        private double[] highLimits;
        private double[] lowLimits;

        private int diBits;
        private int doBits;
        private int highLatch;
        private int lowLatch;
        private int[] counters;

        private int switches;
        private int rotary;

        private bool wdtEnabled;
        private int wdtTimeout;
        private DateTime lastHostOk = DateTime.Now;
        private bool wdtTimedOut;

        #region public ModuleSim(int port, string id, string firmware, string[] options)
        /// <summary>
        /// A module id with firmware (four hex digits) for 127.0.0.1:port; port 0 takes a free
        /// one, see Port.
        /// </summary>
        public ModuleSim(int port, string id, string firmware, string[] options)
        {
            module = new IOModule(id, firmware);
            aoData = new string[module.aoCh];
            powerOn = new string[module.aoCh];
            safeValue = new string[module.aoCh];
            typeCodes = new byte[module.aiCh + module.aoCh];
            counters = new int[module.diCh];
            aiValues = new double[module.aiCh];
            highLimits = new double[module.aiCh];
            lowLimits = new double[module.aiCh];
            for (int ch = 0; ch < module.aiCh; ch++)
            {
                typeCodes[ch] = 0x08;
                highLimits[ch] = 5;
                lowLimits[ch] = -5;
            }
            ClearAO();
            foreach (string option in options)
            {
                Apply(option);
            }
            listener = new TcpListener(IPAddress.Loopback, port);
        }
        #endregion public ModuleSim(int port, string id, string firmware, string[] options)

        #region public int Port
        public int Port
        {
            get
            {
                return ((IPEndPoint)listener.LocalEndpoint).Port;
            }
        }
        #endregion public int Port

        #region public static void Main(string[] args)
        /// <summary>
        /// ModuleSim PORT ID FIRMWARE [options]; each line on standard input is applied as an
        /// option.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: ModuleSim PORT ID FIRMWARE [key=value ...]");
                Environment.Exit(2);
            }
            string[] options = new string[args.Length - 3];
            Array.Copy(args, 3, options, 0, options.Length);
            ModuleSim sim = new ModuleSim(int.Parse(args[0]), args[1], args[2], options);
            sim.Start();
            Console.WriteLine("ModuleSim: " + args[1] + " on 127.0.0.1:" + sim.Port);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                sim.Apply(line.Trim());
            }
            Thread.Sleep(Timeout.Infinite);
        }
        #endregion public static void Main(string[] args)

        #region public void Start()
        public void Start()
        {
            listener.Start();
            Thread accept = new Thread(Accept);
            accept.IsBackground = true;
            accept.Start();
        }
        #endregion public void Start()

        #region public void Stop()
        /// <summary>
        /// Stops listening and drops every connection, as a module that is switched off.
        /// </summary>
        public void Stop()
        {
            listener.Stop();
            lock (clients)
            {
                foreach (TcpClient client in clients)
                {
                    client.Close();
                }
            }
        }
        #endregion public void Stop()

        #region private void Accept()
        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    client.NoDelay = true;
                    lock (clients)
                    {
                        clients.Add(client);
                    }
                    Thread serve = new Thread(() => Serve(client));
                    serve.IsBackground = true;
                    serve.Start();
                }
            }
            catch (SocketException)
            {
            }
        }
        #endregion private void Accept()

        #region private void Serve(TcpClient client)
        /// <summary>
        /// Answers each command, up to CR, with its answer and a CR; commands without an answer
        /// get none.
        /// </summary>
        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StringBuilder command = new StringBuilder();
                int c;
                while ((c = stream.ReadByte()) >= 0)
                {
                    if (c != '\r')
                    {
                        command.Append((char)c);
                        continue;
                    }
                    string answer = Answer(command.ToString());
                    command.Length = 0;
                    if (answer != null)
                    {
                        byte[] data = Encoding.ASCII.GetBytes(answer + "\r");
                        stream.Write(data, 0, data.Length);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            client.Close();
        }
        #endregion private void Serve(TcpClient client)

        #region public void Apply(string option)
        /// <summary>
        /// Sets one input or setting of the module from "key=value".
        /// </summary>
        public void Apply(string option)
        {
            int equal = option.IndexOf('=');
            if (equal < 0)
            {
                return;
            }
            string key = option.Substring(0, equal);
            string value = option.Substring(equal + 1);
            lock (state)
            {
                switch (key)
                {
                    case "addr":
                        address = Convert.ToInt32(value, 16);
                        break;

                    case "tt":
                        tt = Convert.ToByte(value, 16);
                        break;

                    case "cc":
                        cc = Convert.ToByte(value, 16);
                        break;

                    case "ff":
                        ff = Convert.ToByte(value, 16);
                        ClearAO();
                        break;

                    case "protocol":
                        protocol = int.Parse(value);
                        break;

                    case "init":
                        init = value == "1";
                        break;

                    case "wdt":
                        wdtTimeout = Convert.ToInt32(value, 16);
                        wdtEnabled = wdtTimeout > 0;
                        lastHostOk = DateTime.Now;
                        break;

                    case "di":
                        SetDI(Convert.ToInt32(value, 16));
                        break;

                    case "ai":
                        string[] channelValue = value.Split(':');
                        aiValues[int.Parse(channelValue[0])] = double.Parse(channelValue[1], CultureInfo.InvariantCulture);
                        break;

                    case "sw":
                        switches = Convert.ToInt32(value, 16);
                        break;

                    case "rotary":
                        rotary = Convert.ToInt32(value, 16);
                        break;

                    case "do":
                        doBits = Convert.ToInt32(value, 16);
                        break;

                    case "type":
                        for (int ch = 0; ch < module.aoCh; ch++)
                        {
                            typeCodes[module.aiCh + ch] = Convert.ToByte(value, 16);
                        }
                        break;
                }
            }
        }
        #endregion public void Apply(string option)

        #region private void SetDI(int bits)
        /// <summary>
        /// Once the module runs, a rising edge sets the high latch and counts, a falling edge
        /// sets the low latch.
        /// </summary>
        private void SetDI(int bits)
        {
            if (listener != null)
            {
                int rising = bits & ~diBits;
                highLatch |= rising;
                lowLatch |= diBits & ~bits;
                for (int ch = 0; ch < counters.Length; ch++)
                {
                    counters[ch] += (rising >> ch) & 1;
                }
            }
            diBits = bits;
        }
        #endregion private void SetDI(int bits)

        #region private int Alarms()
        /// <summary>
        /// Bit n set: AI channel n is above its high or below its low limit.
        /// </summary>
        private int Alarms()
        {
            int bits = 0;
            for (int ch = 0; ch < module.aiCh; ch++)
            {
                if (aiValues[ch] > highLimits[ch] || aiValues[ch] < lowLimits[ch])
                {
                    bits |= 1 << ch;
                }
            }
            return bits;
        }
        #endregion private int Alarms()

        #region private int DO()
        /// <summary>
        /// The DO bits: on models with AI channels those of the alarms.
        /// </summary>
        private int DO()
        {
            return module.aiCh > 0 ? Alarms() & ((1 << module.doCh) - 1) : doBits;
        }
        #endregion private int DO()

        #region private void ClearAO()
        /// <summary>
        /// Sets every AO value to zero in the data format of FF.
        /// </summary>
        private void ClearAO()
        {
            for (int ch = 0; ch < module.aoCh; ch++)
            {
                aoData[ch] = AOProtocol.FormatValue((short)(ff & 3), 0);
                powerOn[ch] = aoData[ch];
                safeValue[ch] = aoData[ch];
            }
        }
        #endregion private void ClearAO()

        #region public string Answer(string command)
        /// <summary>
        /// The module's answer to command, null for none: for another address, for the host OK
        /// (~**) and for a command too short to have an address.
        /// </summary>
        public string Answer(string command)
        {
            lock (state)
            {
                if (wdtEnabled && (DateTime.Now - lastHostOk).TotalMilliseconds > wdtTimeout * 100)
                {
                    wdtTimedOut = true;
                }
                if (command == "~**")
                {
                    lastHostOk = DateTime.Now;
                    return null;
                }
                string aa = Utility.Hex(address, 2);
                if (command.Length < 3 || command.Substring(1, 2) != aa)
                {
                    return null;
                }
                string answer;
                try
                {
                    answer = Answer(command[0], command.Substring(3), "!" + aa);
                }
                catch (Exception)
                {
                    answer = null;
                }
                return answer ?? "?" + aa;
            }
        }
        #endregion public string Answer(string command)

        #region private string Answer(char first, string rest, string ok)
        /// <summary>
        /// The answer to the command first + AA + rest, ok being "!AA"; null when the command is
        /// invalid.
        /// </summary>
        private string Answer(char first, string rest, string ok)
        {
            if (first == '%' && rest.Length == 8)
            {
                return SetConfig(rest);
            }
            if (first == '#' && rest.Length > 1)
            {
                int channel = module.aoCh > 1 ? rest[0] - '0' : 0;
                aoData[channel] = rest.Substring(module.aoCh > 1 ? 1 : 0);
                return ">";
            }
            if (first == '#' && rest.Length == 1)
            {
                return ok + counters[rest[0] - '0'].ToString("D5");
            }
            if (first == '@' && rest.Length == 0)
            {
                return ">" + Utility.Hex(DO(), 2) + Utility.Hex(diBits, 2);
            }
            if (first == '#' && rest.Length == 0)
            {
                StringBuilder values = new StringBuilder(">");
                foreach (double value in aiValues)
                {
                    values.Append(AOProtocol.FormatValue(0, value));
                }
                return values.ToString();
            }
            if (rest.Length == 0)
            {
                return null;
            }
            int ch = module.aoCh > 1 && rest.Length == 2 ? rest[1] - '0' : 0;
            switch (first + rest.Substring(0, 1))
            {
                case "$M":
                    return ok + module.ID;

                case "$F":
                    return ok + module.Firmware;

                case "$2":
                    return ok + Utility.Hex(tt, 2) + Utility.Hex(cc, 2) + Utility.Hex(ff, 2);

                case "$P":
                    if (rest.Length == 2)
                    {
                        protocol = rest[1] - '0';
                        return ok;
                    }
                    return ok + "1" + protocol;

                case "@D":
                    return "!" + Utility.Hex(Alarms(), 2) + Utility.Hex(DO(), 2) + Utility.Hex(diBits, 2);

                case "@R":
                    return ok + AOProtocol.FormatValue(0, (rest[1] == 'H' ? highLimits : lowLimits)[int.Parse(rest.Substring(2))]);

                case "$D":
                    return ok + Utility.Hex(switches, 3) + Utility.Hex(rotary, 2);

                case "$L":
                    return "!" + Utility.Hex(rest[1] == '1' ? highLatch : lowLatch, 2) + "00";

                case "$4":
                    powerOn[ch] = aoData[ch];
                    return ok;

                case "~5":
                    safeValue[ch] = aoData[ch];
                    return ok;

                case "$6":
                    return ok + aoData[ch];

                case "$7":
                    int r = rest.IndexOf('R');
                    typeCodes[int.Parse(rest.Substring(2, r - 2))] = Convert.ToByte(rest.Substring(r + 1, 2), 16);
                    return ok;

                case "$8":
                    return ok + rest.Substring(1) + "R" + Utility.Hex(typeCodes[int.Parse(rest.Substring(2))], 2);

                case "~0":
                    return ok + (wdtTimedOut ? "04" : "00");

                case "~2":
                    return ok + (wdtEnabled ? "1" : "0") + Utility.Hex(wdtTimeout, 2);
            }
            return null;
        }
        #endregion private string Answer(char first, string rest, string ok)

        #region private string SetConfig(string data)
        /// <summary>
        /// %AANNTTCCFF: takes the new address, type, CC and FF, and answers !NN; a new CC is
        /// refused unless the module is in INIT.
        /// </summary>
        private string SetConfig(string data)
        {
            byte newCC = Convert.ToByte(data.Substring(4, 2), 16);
            if (newCC != cc && !init)
            {
                return null;
            }
            byte newFF = Convert.ToByte(data.Substring(6, 2), 16);
            address = Convert.ToInt32(data.Substring(0, 2), 16);
            tt = Convert.ToByte(data.Substring(2, 2), 16);
            cc = newCC;
            if ((newFF & 3) != (ff & 3))
            {
                ff = newFF;
                ClearAO();
            }
            ff = newFF;
            return "!" + data.Substring(0, 2);
        }
        #endregion private string SetConfig(string data)
    }
}
