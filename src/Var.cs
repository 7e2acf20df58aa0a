namespace LANNOTRA
{
    /// <summary>
    /// Texts shared by the windows: format and range names, slew rates and messages.
    /// </summary>
    public static class Var
    {
        /// <summary>
        /// Indexed by the data format, bits 0-1 of FF.
        /// </summary>
        public static string[] formatString = { "Engineering Unit", "% of FSR", "2's Complement HEX" };

        /// <summary>
        /// Indexed by type code: AI codes 07h to 0Dh and 1Ah, AO codes 30h to 35h. An AO channel
        /// code c (0 to 5) is named by gsRangeCode[0x30 + c]. Codes not listed are empty.
        /// </summary>
        public static string[] gsRangeCode = NewRangeCodes();

        /// <summary>
        /// Indexed by the slew-rate field, bits 2-5 of FF, for current ranges.
        /// </summary>
        public static string[] gsSlewRate_Current =
        {
            "Immediate", "0.125 mA/s", "0.25 mA/s", "0.5 mA/s", "1 mA/s", "2 mA/s", "4 mA/s",
            "8 mA/s", "16 mA/s", "32 mA/s", "64 mA/s", "128 mA/s", "256 mA/s", "512 mA/s",
            "1024 mA/s", "2048 mA/s",
        };

        /// <summary>
        /// Indexed by the slew-rate field, bits 2-5 of FF, for voltage ranges.
        /// </summary>
        public static string[] gsSlewRate_Voltage =
        {
            "Immediate", "0.0625 V/s", "0.125 V/s", "0.25 V/s", "0.5 V/s", "1 V/s", "2 V/s",
            "4 V/s", "8 V/s", "16 V/s", "32 V/s", "64 V/s", "128 V/s", "256 V/s", "512 V/s",
            "1024 V/s",
        };

        public static string communicationConfigInfo =
            "The module does not answer. Check the connection, the address and the baud rate of the module.";
        public static string communicationConfigError =
            "The address or baud rate is already used by another module.";
        public static string possibleInitConfigInfo =
            "The module refused the new configuration. To change the baud rate, the module may need to be in INIT mode.";
        public static string ZTConfigInfo =
            "The DIP switches select hardware configuration. Set them to software configuration to change it here.";

        #region private static string[] NewRangeCodes()
        private static string[] NewRangeCodes()
        {
            string[] names = new string[0x40];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = string.Empty;
            }
            names[0x07] = "+4 ~ +20 mA";
            names[0x08] = "-10 ~ +10 V";
            names[0x09] = "-5 ~ +5 V";
            names[0x0A] = "-1 ~ +1 V";
            names[0x0B] = "-500 ~ +500 mV";
            names[0x0C] = "-150 ~ +150 mV";
            names[0x0D] = "-20 ~ +20 mA";
            names[0x1A] = "0 ~ +20 mA";
            names[0x30] = "0 ~ 20 mA";
            names[0x31] = "4 ~ 20 mA";
            names[0x32] = "0 ~ 10 V";
            names[0x33] = "-10 ~ +10 V";
            names[0x34] = "0 ~ +5 V";
            names[0x35] = "-5 ~ +5 V";
            return names;
        }
        #endregion private static string[] NewRangeCodes()
    }
}
