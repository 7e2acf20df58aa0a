namespace LANNOTRA
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The alarm state of each AI channel and the DO outputs, DO n beside AI channel n, whose
    /// alarm it follows.
    /// </summary>
    public class MultiDOAlarmCtrl : AlarmCtrl
    {
        private Label[][] lbStatus;

        /// <summary>
        /// The DO column's labels beside the AI channels that have a DO.
        /// </summary>
        private Label[] lbDO;

        #region public MultiDOAlarmCtrl(CIO io, bool offline)
        public MultiDOAlarmCtrl(CIO io, bool offline)
            : base(io, offline)
        {
            lbStatus = AddChannelColumns("AI ", io.module.aiCh, "Alarm", "DO");
            lbDO = new Label[io.module.doCh];
            Array.Copy(lbStatus[1], lbDO, lbDO.Length);
        }
        #endregion public MultiDOAlarmCtrl(CIO io, bool offline)

        #region public void UpdateMultiDOAlarmStatus(byte[] aiTypeCodes)
        public void UpdateMultiDOAlarmStatus(byte[] aiTypeCodes)
        {
            int[] alarms = ReadAlarms();
            if (alarms != null)
            {
                ShowBits(lbStatus[0], alarms[0], "Alarm", "Normal");
                ShowBits(lbDO, alarms[1], "ON", "OFF");
            }
        }
        #endregion public void UpdateMultiDOAlarmStatus(byte[] aiTypeCodes)
    }
}
