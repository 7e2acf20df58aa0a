namespace LANNOTRA
{
    public class MultiAIAlarmCtrl : ModuleCtrl
    {
        #region public MultiAIAlarmCtrl(CIO io, bool offline)
        public MultiAIAlarmCtrl(CIO io, bool offline)
            : base(io, offline)
        {
        }
        #endregion public MultiAIAlarmCtrl(CIO io, bool offline)

        #region public void UpdateAlarmTypeCode(byte[] aiTypeCodes)
        public void UpdateAlarmTypeCode(byte[] aiTypeCodes)
        {
        }
        #endregion public void UpdateAlarmTypeCode(byte[] aiTypeCodes)
    }
}
