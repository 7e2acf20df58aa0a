namespace LANNOTRA
{
    public class AICtrl : ModuleCtrl
    {
        #region public AICtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes, byte[] useTypeCodes)
        public AICtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes, byte[] useTypeCodes)
            : base(io, offline)
        {
        }
        #endregion public AICtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes, byte[] useTypeCodes)

        #region public byte[] UpdateAI()
        public byte[] UpdateAI()
        {
            return new byte[io.module.aiCh];
        }
        #endregion public byte[] UpdateAI()

        #region public void UpdateZTDipswitchConfig(bool isAO, int address, bool hardwareConfig, int typeCode, bool changed)
        public void UpdateZTDipswitchConfig(bool isAO, int address, bool hardwareConfig, int typeCode, bool changed)
        {
        }
        #endregion public void UpdateZTDipswitchConfig(bool isAO, int address, bool hardwareConfig, int typeCode, bool changed)
    }
}
