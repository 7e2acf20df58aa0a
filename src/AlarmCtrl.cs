namespace LANNOTRA
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// What the AI alarm controls share: the alarm states from @AADI and the limits of each AI
    /// channel from @AARHn and @AARLn.
    /// </summary>
    public class AlarmCtrl : ModuleCtrl
    {
        /// <summary>
        /// The type codes for which the limits were last read.
        /// </summary>
        private byte[] limitTypeCodes;

        #region protected AlarmCtrl(CIO io, bool offline)
        protected AlarmCtrl(CIO io, bool offline)
            : base(io, offline)
        {
        }
        #endregion protected AlarmCtrl(CIO io, bool offline)

        #region protected int[] ReadAlarms()
        /// <summary>
        /// The answer to @AADI, !SSOOII: AI channels in alarm, DO and DI bits; null when there is
        /// none.
        /// </summary>
        protected int[] ReadAlarms()
        {
            string bits = Ask("@" + io.AA + "DI", "!");
            if (bits == null)
            {
                return null;
            }
            int[] fields = new int[3];
            for (int i = 0; i < 3; i++)
            {
                fields[i] = Convert.ToInt32(bits.Substring(i * 2, 2), 16);
            }
            return fields;
        }
        #endregion protected int[] ReadAlarms()

        #region protected void ShowLimits(Label[] high, Label[] low, byte[] aiTypeCodes)
        /// <summary>
        /// Reads and shows the limits of each AI channel, in the unit of its type, when its type
        /// code is new.
        /// </summary>
        protected void ShowLimits(Label[] high, Label[] low, byte[] aiTypeCodes)
        {
            if (limitTypeCodes == null)
            {
                // Codes unlike every channel's, so that all limits are read first.
                limitTypeCodes = new byte[high.Length];
                for (int ch = 0; ch < high.Length; ch++)
                {
                    limitTypeCodes[ch] = (byte)~aiTypeCodes[ch];
                }
            }
            for (int ch = 0; ch < high.Length; ch++)
            {
                if (limitTypeCodes[ch] == aiTypeCodes[ch])
                {
                    continue;
                }
                string range = Var.gsRangeCode[aiTypeCodes[ch]];
                string unit = " " + range.Substring(range.LastIndexOf(' ') + 1);
                string highLimit = Ask("@" + io.AA + "RH" + ch, "!" + io.AA);
                string lowLimit = Ask("@" + io.AA + "RL" + ch, "!" + io.AA);
                if (highLimit != null && lowLimit != null)
                {
                    high[ch].Text = highLimit + unit;
                    low[ch].Text = lowLimit + unit;
                    limitTypeCodes[ch] = aiTypeCodes[ch];
                }
            }
        }
        #endregion protected void ShowLimits(Label[] high, Label[] low, byte[] aiTypeCodes)
    }
}
