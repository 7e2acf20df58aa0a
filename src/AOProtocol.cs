namespace LANNOTRA
{
    using System.Globalization;

    /// <summary>
    /// One command sent to a module: its name, the command and the answer.
    /// </summary>
    public class CmdDebug
    {
        public string Name;
        public string Command = string.Empty;
        public string Answer = string.Empty;

        #region public CmdDebug(string name)
        public CmdDebug(string name)
        {
            Name = name;
        }
        #endregion public CmdDebug(string name)
    }

    /// <summary>
    /// The analog output commands.
    /// </summary>
    public static class AOProtocol
    {
        #region public static string FormatValue(short format, double value)
        /// <summary>
        /// The data field of an AO value: format 0 engineering "+dd.ddd", 1 percent of FSR
        /// "+ddd.dd", 2 two's complement hex of three digits.
        /// </summary>
        public static string FormatValue(short format, double value)
        {
            switch (format)
            {
                case 1:
                    return value.ToString("+000.00;-000.00", CultureInfo.InvariantCulture);

                case 2:
                    return ((int)value & 0xFFF).ToString("X3");

                default:
                    return value.ToString("+00.000;-00.000", CultureInfo.InvariantCulture);
            }
        }
        #endregion public static string FormatValue(short format, double value)

        #region public static string Channel(CIO io, short ch)
        /// <summary>
        /// The channel digit of an AO command; one-channel modules take none.
        /// </summary>
        public static string Channel(CIO io, short ch)
        {
            return io.module.aoCh > 1 ? ch.ToString() : string.Empty;
        }
        #endregion public static string Channel(CIO io, short ch)

        #region private static bool Exchange(CIO io, ref CmdDebug cmdDebug, string command, int timeout, string expected)
        /// <summary>
        /// Sends command, records it and its answer in cmdDebug, and tells whether the answer
        /// starts with expected.
        /// </summary>
        private static bool Exchange(CIO io, ref CmdDebug cmdDebug, string command, int timeout, string expected)
        {
            cmdDebug.Command = command;
            cmdDebug.Answer = io.Send(command, timeout);
            return cmdDebug.Answer.StartsWith(expected);
        }
        #endregion private static bool Exchange(CIO io, ref CmdDebug cmdDebug, string command, int timeout, string expected)

        #region public static bool Write_AO(CIO io, ref CmdDebug cmdDebug, short ch, short format, double value, int timeout)
        /// <summary>
        /// Sets channel ch to value, given in format: #AAN(data).
        /// </summary>
        public static bool Write_AO(CIO io, ref CmdDebug cmdDebug, short ch, short format, double value, int timeout)
        {
            return Exchange(io, ref cmdDebug, "#" + io.AA + Channel(io, ch) + FormatValue(format, value), timeout, ">");
        }
        #endregion public static bool Write_AO(CIO io, ref CmdDebug cmdDebug, short ch, short format, double value, int timeout)

        #region public static bool SetPowerOn_AO(CIO io, ref CmdDebug cmdDebug, short format, short ch, double value, int timeout)
        /// <summary>
        /// Writes value to channel ch, then makes it the power-on value: $AA4N.
        /// </summary>
        public static bool SetPowerOn_AO(CIO io, ref CmdDebug cmdDebug, short format, short ch, double value, int timeout)
        {
            return Write_AO(io, ref cmdDebug, ch, format, value, timeout) &&
                Exchange(io, ref cmdDebug, "$" + io.AA + "4" + Channel(io, ch), timeout, "!" + io.AA);
        }
        #endregion public static bool SetPowerOn_AO(CIO io, ref CmdDebug cmdDebug, short format, short ch, double value, int timeout)

        #region public static bool SetSafeValue_AO(CIO io, ref CmdDebug cmdDebug, short format, short ch, double value, int timeout)
        /// <summary>
        /// Writes value to channel ch, then makes it the safe value: ~AA5N.
        /// </summary>
        public static bool SetSafeValue_AO(CIO io, ref CmdDebug cmdDebug, short format, short ch, double value, int timeout)
        {
            return Write_AO(io, ref cmdDebug, ch, format, value, timeout) &&
                Exchange(io, ref cmdDebug, "~" + io.AA + "5" + Channel(io, ch), timeout, "!" + io.AA);
        }
        #endregion public static bool SetSafeValue_AO(CIO io, ref CmdDebug cmdDebug, short format, short ch, double value, int timeout)
    }
}
