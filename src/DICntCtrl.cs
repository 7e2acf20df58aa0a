namespace LANNOTRA
{
    public class DICntCtrl : ModuleCtrl
    {
        #region public DICntCtrl(CIO io, bool offline, bool clear)
        public DICntCtrl(CIO io, bool offline, bool clear)
            : base(io, offline)
        {
        }
        #endregion public DICntCtrl(CIO io, bool offline, bool clear)

        #region public void UpdateCnt()
        public void UpdateCnt()
        {
        }
        #endregion public void UpdateCnt()
    }
}
