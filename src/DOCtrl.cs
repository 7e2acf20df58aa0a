namespace LANNOTRA
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The DO channels, from @AA.
    /// </summary>
    public class DOCtrl : ModuleCtrl
    {
        private Label[] lbDO;

        #region public DOCtrl(CIO io, bool offline)
        public DOCtrl(CIO io, bool offline)
            : base(io, offline)
        {
            lbDO = AddChannelRows("DO", io.module.doCh, "Digital Output")[0];
        }
        #endregion public DOCtrl(CIO io, bool offline)

        #region public void UpdateDO()
        /// <summary>
        /// The answer to @AA is >OOII: DO bits, then DI bits, in hex.
        /// </summary>
        public void UpdateDO()
        {
            string bits = Ask("@" + io.AA, ">");
            if (bits != null)
            {
                ShowBits(lbDO, Convert.ToInt32(bits.Substring(0, 2), 16), "ON", "OFF");
            }
        }
        #endregion public void UpdateDO()
    }
}
