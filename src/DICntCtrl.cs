namespace LANNOTRA
{
    using System.Windows.Forms;

    /// <summary>
    /// The counter of each DI, from #AAN.
    /// </summary>
    public class DICntCtrl : ModuleCtrl
    {
        private Label[] lbCount;

        #region public DICntCtrl(CIO io, bool offline, bool flag)
        /// <summary>
        /// flag is false in every call and has no use here.
        /// </summary>
        public DICntCtrl(CIO io, bool offline, bool flag)
            : base(io, offline)
        {
            lbCount = AddChannelRows("DI", io.module.diCh, "Counter")[0];
        }
        #endregion public DICntCtrl(CIO io, bool offline, bool flag)

        #region public void UpdateCnt()
        /// <summary>
        /// Each answer is !AA and five decimal digits.
        /// </summary>
        public void UpdateCnt()
        {
            for (int ch = 0; ch < lbCount.Length; ch++)
            {
                string count = Ask("#" + io.AA + ch, "!" + io.AA);
                if (count != null)
                {
                    lbCount[ch].Text = int.Parse(count).ToString();
                }
            }
        }
        #endregion public void UpdateCnt()
    }
}
