namespace LANNOTRA
{
    public class aiAlarmCtrl : ModuleCtrl
    {
        #region public aiAlarmCtrl(CIO io, bool offline, byte[] supportTypeCodes)
        public aiAlarmCtrl(CIO io, bool offline, byte[] supportTypeCodes)
            : base(io, offline)
        {
        }
        #endregion public aiAlarmCtrl(CIO io, bool offline, byte[] supportTypeCodes)

        #region public short[] UpdateUseTypeCode(byte[] aiTypeCodes)
        public short[] UpdateUseTypeCode(byte[] aiTypeCodes)
        {
            return new short[io.module.doCh];
        }
        #endregion public short[] UpdateUseTypeCode(byte[] aiTypeCodes)
    }
}
