namespace LANNOTRA
{
    public class dipSwCtrl : ModuleCtrl
    {
        #region public dipSwCtrl(CIO io, bool offline, int height, int count, System.Drawing.Color color)
        public dipSwCtrl(CIO io, bool offline, int height, int count, System.Drawing.Color color)
            : base(io, offline)
        {
        }
        #endregion public dipSwCtrl(CIO io, bool offline, int height, int count, System.Drawing.Color color)

        #region public void UpdateDipSwich(byte[] dipArray, out int address, out bool hardwareConfig, out int format, out int typeCode, out bool changed)
        public void UpdateDipSwich(byte[] dipArray, out int address, out bool hardwareConfig, out int format, out int typeCode, out bool changed)
        {
            address = 0;
            hardwareConfig = false;
            format = 0;
            typeCode = 0;
            changed = false;
        }
        #endregion public void UpdateDipSwich(byte[] dipArray, out int address, out bool hardwareConfig, out int format, out int typeCode, out bool changed)
    }
}
