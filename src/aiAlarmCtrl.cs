namespace LANNOTRA
{
    using System.Windows.Forms;

    /// <summary>
    /// The simple AI alarm: per AI channel its alarm state and limits; it hands the DO alarm
    /// outputs on.
    /// </summary>
    public class aiAlarmCtrl : AlarmCtrl
    {
        private Label[][] lbAlarm;

        #region public aiAlarmCtrl(CIO io, bool offline, byte[] supportTypeCodes)
        public aiAlarmCtrl(CIO io, bool offline, byte[] supportTypeCodes)
            : base(io, offline)
        {
            lbAlarm = AddChannelColumns("AI ", io.module.aiCh, "Alarm", "High Limit", "Low Limit");
        }
        #endregion public aiAlarmCtrl(CIO io, bool offline, byte[] supportTypeCodes)

        #region public short[] UpdateUseTypeCode(byte[] aiTypeCodes)
        /// <summary>
        /// Shows alarm states and limits, and returns the DO alarm outputs, 1 for on, per DO.
        /// </summary>
        public short[] UpdateUseTypeCode(byte[] aiTypeCodes)
        {
            short[] doValue = new short[io.module.doCh];
            ShowLimits(lbAlarm[1], lbAlarm[2], aiTypeCodes);
            int[] alarms = ReadAlarms();
            if (alarms != null)
            {
                ShowBits(lbAlarm[0], alarms[0], "Alarm", "Normal");
                for (int ch = 0; ch < doValue.Length; ch++)
                {
                    doValue[ch] = (short)((alarms[1] >> ch) & 1);
                }
            }
            return doValue;
        }
        #endregion public short[] UpdateUseTypeCode(byte[] aiTypeCodes)
    }
}
