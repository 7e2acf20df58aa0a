namespace LANNOTRA
{
    public class iniComment : ModuleCtrl
    {
        #region public iniComment(CIO io)
        public iniComment(CIO io)
            : base(io, false)
        {
        }
        #endregion public iniComment(CIO io)

        #region public void ToRemote()
        public void ToRemote()
        {
        }
        #endregion public void ToRemote()
    }
}
