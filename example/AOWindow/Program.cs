namespace LANNOTRA
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// The start: does the host utility's part for one module window. It connects to the module,
    /// reads it, opens UI_AO and prints the events the host follows.
    /// </summary>
    public static class Program
    {
        #region public static void Main(string[] args)
        /// <summary>
        /// AOWindow HOST:PORT AA [remote SLOT] [debug] [log] [lang NAME], or AOWindow offline ID and
        /// the same words
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            EventCenter.ExceptionEvent += delegate(string exceptionSource, string msg)
            {
                Console.WriteLine("Exception: " + msg + ": " + exceptionSource);
            };
            EventCenter.WindowActivatedEvent += delegate(string id, IntPtr handle)
            {
                Console.WriteLine("Activated: " + id);
            };
            UI_AO window;
            try
            {
                window = CreateWindow(args);
            }
            catch (Exception exc)
            {
                Console.Error.WriteLine("AOWindow HOST:PORT AA [remote SLOT] [debug] [log] [lang NAME]");
                Console.Error.WriteLine("AOWindow offline ID [debug] [log] [lang NAME]");
                Console.Error.WriteLine(exc.Message);
                Environment.Exit(1);
                return;
            }
            Run(window);
        }
        #endregion public static void Main(string[] args)

        #region public static void Run(Form window)
        /// <summary>
        /// Shows window and pumps its messages until it is closed. Application.Run would go on
        /// waiting: under Mono the DoEvents of UI_AO.RunMonitor takes the message that ends it.
        /// </summary>
        public static void Run(Form window)
        {
            window.Show();
            while (!window.IsDisposed)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
        #endregion public static void Run(Form window)

        #region public static UI_AO CreateWindow(string[] args)
        /// <summary>
        /// Connects to the module at address AA (hex) through HOST:PORT, reads it and makes its
        /// window. A remote module in SLOT is configured offline: its configuration is stored in
        /// the offline table and written to it from there. "offline ID" makes the window of a
        /// module of the table with no device, of type 30h. debug shows the Event Log page, log keeps
        /// the exchanges for the command table written on closing, lang NAME applies the texts of
        /// language NAME.
        /// </summary>
        public static UI_AO CreateWindow(string[] args)
        {
            List<string> words = new List<string>(args);
            CIO io;
            Utility.LogProtocol = words.Contains("log");
            if (args[0] == "offline")
            {
                io = new CIO(null, 1);
                io.module = new IOModule(args[1], "0000");
                io.TT = 0x30;
                io.isOffline = true;
            }
            else
            {
                io = new CIO(args[0], Convert.ToInt32(args[1], 16));
                string config = io.ReadModule();
                int remote = words.IndexOf("remote");
                if (remote >= 0)
                {
                    io.isRemote = true;
                    io.isOffline = true;
                    io.slotLocate = int.Parse(args[remote + 1]);
                    io.remoteProtocol = io.useProtocol;
                    int length;
                    OffLineIO.SetCmd(io, io.netAddress, io.slotLocate, out length, "25", "MODULE_CONFIG", io.AA + config);
                }
            }
            io.ifDebug = words.Contains("debug") ? 1 : 0;
            int lang = words.IndexOf("lang");
            Utility.UseLanguage = lang >= 0 ? args[lang + 1] : "English";
            return new UI_AO(io, io.isOffline);
        }
        #endregion public static UI_AO CreateWindow(string[] args)
    }
}
