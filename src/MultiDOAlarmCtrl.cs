namespace LANNOTRA
{
    public class MultiDOAlarmCtrl : ModuleCtrl
    {
        #region public MultiDOAlarmCtrl(CIO io, bool offline)
        public MultiDOAlarmCtrl(CIO io, bool offline)
            : base(io, offline)
        {
        }
        #endregion public MultiDOAlarmCtrl(CIO io, bool offline)

        #region public void UpdateMultiDOAlarmStatus(byte[] aiTypeCodes)
        public void UpdateMultiDOAlarmStatus(byte[] aiTypeCodes)
        {
        }
        #endregion public void UpdateMultiDOAlarmStatus(byte[] aiTypeCodes)
    }
}
