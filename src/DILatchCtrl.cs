namespace LANNOTRA
{
    public class DILatchCtrl : ModuleCtrl
    {
        #region public DILatchCtrl(CIO io, bool offline)
        public DILatchCtrl(CIO io, bool offline)
            : base(io, offline)
        {
        }
        #endregion public DILatchCtrl(CIO io, bool offline)

        #region public void UpdateDILatch()
        public void UpdateDILatch()
        {
        }
        #endregion public void UpdateDILatch()
    }
}
