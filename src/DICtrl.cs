namespace LANNOTRA
{
    public class DICtrl : ModuleCtrl
    {
        #region public DICtrl(CIO io, bool offline)
        public DICtrl(CIO io, bool offline)
            : base(io, offline)
        {
        }
        #endregion public DICtrl(CIO io, bool offline)

        #region public void UpdateDI()
        public void UpdateDI()
        {
        }
        #endregion public void UpdateDI()
    }
}
