namespace LANNOTRA
{
    using System;

    /// <summary>
    /// Number helpers and the settings shared by the windows of the utility.
    /// </summary>
    public static class Utility
    {
        public static string assemName = typeof(Utility).Assembly.GetName().Name;
        public static string assemVer = typeof(Utility).Assembly.GetName().Version.ToString();

        /// <summary>
        /// While true, CIO keeps every exchange for CIO.SaveServiceCmd.
        /// </summary>
        public static bool LogProtocol;

        /// <summary>
        /// The language whose texts the windows load, see Document.LoadLanguage.
        /// </summary>
        public static string UseLanguage = "English";

        #region public static string Hex(int value, int digits)
        /// <summary>
        /// Upper-case hex with at least the given number of digits, for example Hex(0x31, 2) is "31".
        /// </summary>
        public static string Hex(int value, int digits)
        {
            return value.ToString("X" + digits);
        }
        #endregion public static string Hex(int value, int digits)

        #region public static int ToFirmware(string firmware)
        /// <summary>
        /// The firmware string read from the module is hex: "B202" gives 45570.
        /// </summary>
        public static int ToFirmware(string firmware)
        {
            return Convert.ToInt32(firmware, 16);
        }
        #endregion public static int ToFirmware(string firmware)
    }

    /// <summary>
    /// Bit helpers for the command fields.
    /// </summary>
    public static class Protocol
    {
        public static string assemName = typeof(Protocol).Assembly.GetName().Name;
        public static string assemVer = typeof(Protocol).Assembly.GetName().Version.ToString();

        #region public static void toBinary(uint value, int bits, byte[] result)
        /// <summary>
        /// Splits the low bits of value into result, one byte per bit: result[i] is bit i.
        /// </summary>
        public static void toBinary(uint value, int bits, byte[] result)
        {
            for (int i = 0; i < bits; i++)
            {
                result[i] = (byte)((value >> i) & 1);
            }
        }
        #endregion public static void toBinary(uint value, int bits, byte[] result)
    }
}
