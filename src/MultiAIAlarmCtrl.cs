namespace LANNOTRA
{
    using System.Windows.Forms;

    /// <summary>
    /// The limits of each AI channel, in the unit of its type.
    /// </summary>
    public class MultiAIAlarmCtrl : AlarmCtrl
    {
        private Label[][] lbLimit;

        #region public MultiAIAlarmCtrl(CIO io, bool offline)
        public MultiAIAlarmCtrl(CIO io, bool offline)
            : base(io, offline)
        {
            lbLimit = AddChannelColumns("AI ", io.module.aiCh, "High Limit", "Low Limit");
        }
        #endregion public MultiAIAlarmCtrl(CIO io, bool offline)

        #region public void UpdateAlarmTypeCode(byte[] aiTypeCodes)
        /// <summary>
        /// The limits of a channel are read again when its type code changes.
        /// </summary>
        public void UpdateAlarmTypeCode(byte[] aiTypeCodes)
        {
            ShowLimits(lbLimit[0], lbLimit[1], aiTypeCodes);
        }
        #endregion public void UpdateAlarmTypeCode(byte[] aiTypeCodes)
    }
}
