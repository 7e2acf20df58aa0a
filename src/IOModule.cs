namespace LANNOTRA
{
    using System;

    /// <summary>
    /// A module model: its ID, firmware and channel counts.
    /// </summary>
    public class IOModule
    {
        public static string assemName = typeof(IOModule).Assembly.GetName().Name;
        public static string assemVer = typeof(IOModule).Assembly.GetName().Version.ToString();

        /// <summary>
        /// The channels of each model: IDs, then AI, AO, DI and DO counts.
        /// </summary>
        private static readonly object[][] table =
        {
            new object[] { new[] { "LC221", "tDA1P1R1" }, 0, 1, 1, 1 },
            new object[] { new[] { "7021", "7021P", "7021A" }, 0, 1, 0, 0 },
            new object[] { new[] { "7022", "7022A", "87022", "87026" }, 0, 2, 0, 0 },
            new object[] { new[] { "7024", "87024", "Z2024", "ZT-2024", "87024C" }, 0, 4, 0, 0 },
            new object[] { new[] { "7024R" }, 0, 4, 5, 0 },
            new object[] { new[] { "7024U" }, 0, 4, 4, 4 },
            new object[] { new[] { "7026", "87026P" }, 6, 2, 2, 2 },
            new object[] { new[] { "Z2026", "ZT-2026" }, 4, 2, 2, 2 },
            new object[] { new[] { "87028", "87028V", "87028V2", "87028C" }, 0, 8, 0, 0 },
        };

        public string ID;

        /// <summary>
        /// Four hex digits, as the module answers $AAF.
        /// </summary>
        public string Firmware;
        public short aiCh;
        public short aoCh;
        public short diCh;
        public short doCh;
        public bool hasDIActive;
        public bool autoConfig;
        public bool ru87K;

        #region public IOModule(string id, string firmware)
        /// <summary>
        /// A model missing from the table has no channels.
        /// </summary>
        public IOModule(string id, string firmware)
        {
            ID = id;
            Firmware = firmware;
            foreach (object[] row in table)
            {
                if (Array.IndexOf((string[])row[0], id) >= 0)
                {
                    aiCh = (short)(int)row[1];
                    aoCh = (short)(int)row[2];
                    diCh = (short)(int)row[3];
                    doCh = (short)(int)row[4];
                }
            }
        }
        #endregion public IOModule(string id, string firmware)
    }
}
