namespace LANNOTRA
{
    using System.Windows.Forms;

    /// <summary>
    /// The alarm state of each AI channel and the DO outputs, DO n beside AI channel n, whose
    /// alarm it follows.
    /// </summary>
    public class MultiDOAlarmCtrl : AlarmCtrl
    {
        private Label[][] lbStatus;

        #region public MultiDOAlarmCtrl(CIO io, bool offline)
        public MultiDOAlarmCtrl(CIO io, bool offline)
            : base(io, offline)
        {
            lbStatus = AddChannelColumns("AI ", io.module.aiCh, "Alarm", "DO");
        }
        #endregion public MultiDOAlarmCtrl(CIO io, bool offline)

        #region public void UpdateMultiDOAlarmStatus(byte[] aiTypeCodes)
        public void UpdateMultiDOAlarmStatus(byte[] aiTypeCodes)
        {
            int[] alarms = ReadAlarms();
            if (alarms != null)
            {
                ShowBits(lbStatus[0], alarms[0], "Alarm", "Normal");
                for (int ch = 0; ch < lbStatus[1].Length; ch++)
                {
                    lbStatus[1][ch].Text = ch < io.module.doCh ? (((alarms[1] >> ch) & 1) == 1 ? "ON" : "OFF") : string.Empty;
                }
            }
        }
        #endregion public void UpdateMultiDOAlarmStatus(byte[] aiTypeCodes)
    }
}
