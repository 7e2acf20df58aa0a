namespace LANNOTRA
{
    public class DOAlarmCtrl : ModuleCtrl
    {
        #region public DOAlarmCtrl(CIO io, bool offline, short doCh)
        public DOAlarmCtrl(CIO io, bool offline, short doCh)
            : base(io, offline)
        {
        }
        #endregion public DOAlarmCtrl(CIO io, bool offline, short doCh)

        #region public void UpdateAlarmDO(short[] doValue)
        public void UpdateAlarmDO(short[] doValue)
        {
        }
        #endregion public void UpdateAlarmDO(short[] doValue)
    }
}
