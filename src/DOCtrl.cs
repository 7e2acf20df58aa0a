namespace LANNOTRA
{
    public class DOCtrl : ModuleCtrl
    {
        #region public DOCtrl(CIO io, bool offline)
        public DOCtrl(CIO io, bool offline)
            : base(io, offline)
        {
        }
        #endregion public DOCtrl(CIO io, bool offline)

        #region public void UpdateDO()
        public void UpdateDO()
        {
        }
        #endregion public void UpdateDO()
    }
}
