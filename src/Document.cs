namespace LANNOTRA
{
    using System;
    using System.Collections;
    using System.IO;

    /// <summary>
    /// The files the windows keep beside the program: logs and window texts per language.
    /// </summary>
    public static class Document
    {
        /// <summary>
        /// The log folder, log_report beside the program.
        /// </summary>
        public static string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log_report");

        #region public static void TLog(string id, string text)
        /// <summary>
        /// Appends text as a line, after the time, to the log of module id in logPath.
        /// </summary>
        public static void TLog(string id, string text)
        {
            Directory.CreateDirectory(logPath);
            File.AppendAllText(Path.Combine(logPath, id + ".log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text + Environment.NewLine);
        }
        #endregion public static void TLog(string id, string text)

        #region private static string LanguageFile(string id, string language)
        private static string LanguageFile(string id, string language)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, id + "_" + language + ".lng");
        }
        #endregion private static string LanguageFile(string id, string language)

        #region public static void SaveUILanguage(string id, string language, ArrayList names, ArrayList texts, bool overwrite)
        /// <summary>
        /// Writes the Name=Text lines of module id's window for language; an existing file is
        /// kept unless overwrite is true.
        /// </summary>
        public static void SaveUILanguage(string id, string language, ArrayList names, ArrayList texts, bool overwrite)
        {
            string file = LanguageFile(id, language);
            if (overwrite || !File.Exists(file))
            {
                string[] lines = new string[names.Count];
                for (int i = 0; i < names.Count; i++)
                {
                    lines[i] = names[i] + "=" + texts[i];
                }
                File.WriteAllLines(file, lines);
            }
        }
        #endregion public static void SaveUILanguage(string id, string language, ArrayList names, ArrayList texts, bool overwrite)

        #region public static bool LoadLanguage(string id, string language, ref ArrayList names, ref ArrayList texts)
        /// <summary>
        /// Adds the Name=Text lines of module id's window for language to names and texts; false
        /// when there is no such file.
        /// </summary>
        public static bool LoadLanguage(string id, string language, ref ArrayList names, ref ArrayList texts)
        {
            string file = LanguageFile(id, language);
            if (!File.Exists(file))
            {
                return false;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                int equal = line.IndexOf('=');
                if (equal > 0)
                {
                    names.Add(line.Substring(0, equal));
                    texts.Add(line.Substring(equal + 1));
                }
            }
            return true;
        }
        #endregion public static bool LoadLanguage(string id, string language, ref ArrayList names, ref ArrayList texts)
    }

    /// <summary>
    /// The list of modules that have a command table.
    /// </summary>
    public static class ModTable
    {
        /// <summary>
        /// The list file in Document.logPath, one module ID per line.
        /// </summary>
        public const string listFile = "ModbusRegisterSupportModule.txt";

        #region public static void UpdateModbusRegisterSupportModuleList()
        /// <summary>
        /// Rewrites the list from the command tables in Document.logPath, files named
        /// ID_FIRMWARE.csv.
        /// </summary>
        public static void UpdateModbusRegisterSupportModuleList()
        {
            Directory.CreateDirectory(Document.logPath);
            ArrayList ids = new ArrayList();
            foreach (string file in Directory.GetFiles(Document.logPath, "*_*.csv"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                string id = name.Substring(0, name.LastIndexOf('_'));
                if (!ids.Contains(id))
                {
                    ids.Add(id);
                }
            }
            ids.Sort();
            File.WriteAllLines(Path.Combine(Document.logPath, listFile), (string[])ids.ToArray(typeof(string)));
        }
        #endregion public static void UpdateModbusRegisterSupportModuleList()
    }
}
