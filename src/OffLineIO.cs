namespace LANNOTRA
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// The offline command table: per slot, the commands to write to the module later, each
    /// stored as the hex code of its first character followed by its data, without the address.
    /// The table is written to an INI file beside the program.
    /// </summary>
    public static class OffLineIO
    {
        public static string iniFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OffLineIO.ini");

        /// <summary>
        /// Per slot, the entries by name, the module and address first.
        /// </summary>
        private static SortedDictionary<int, Dictionary<string, string>> slots =
            new SortedDictionary<int, Dictionary<string, string>>();

        #region public static string GetCmd(int slot, string name, out int length)
        /// <summary>
        /// The command stored under name for slot; length is its length, -1 when there is none.
        /// </summary>
        public static string GetCmd(int slot, string name, out int length)
        {
            string cmd;
            if (slots.ContainsKey(slot) && slots[slot].TryGetValue(name, out cmd))
            {
                length = cmd.Length;
                return cmd;
            }
            length = -1;
            return string.Empty;
        }
        #endregion public static string GetCmd(int slot, string name, out int length)

        #region public static void SetCmd(CIO io, int netAddress, int slot, out int length, string cmdHex, string name, string data)
        /// <summary>
        /// Stores cmdHex + data under name for slot, for example MODULE_CONFIG "25" + "NNTTCCFF"
        /// for %AANNTTCCFF, and writes the table to iniFile.
        /// </summary>
        public static void SetCmd(CIO io, int netAddress, int slot, out int length, string cmdHex, string name, string data)
        {
            if (!slots.ContainsKey(slot))
            {
                slots[slot] = new Dictionary<string, string>();
            }
            slots[slot]["MODULE"] = io.module.ID;
            slots[slot]["ADDRESS"] = Utility.Hex(netAddress, 2);
            slots[slot][name] = cmdHex + data;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<int, Dictionary<string, string>> section in slots)
            {
                lines.Add("[Slot" + section.Key + "]");
                foreach (KeyValuePair<string, string> entry in section.Value)
                {
                    lines.Add(entry.Key + "=" + entry.Value);
                }
            }
            File.WriteAllLines(iniFile, lines);
            length = cmdHex.Length + data.Length;
        }
        #endregion public static void SetCmd(CIO io, int netAddress, int slot, out int length, string cmdHex, string name, string data)
    }
}
