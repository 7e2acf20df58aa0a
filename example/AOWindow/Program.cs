namespace LANNOTRA
{
    using System;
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
        /// AOWindow HOST:PORT AA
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
                Console.Error.WriteLine("AOWindow HOST:PORT AA");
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
        /// window.
        /// </summary>
        public static UI_AO CreateWindow(string[] args)
        {
            CIO io = new CIO(args[0], Convert.ToInt32(args[1], 16));
            io.ReadModule();
            return new UI_AO(io, false);
        }
        #endregion public static UI_AO CreateWindow(string[] args)
    }
}
