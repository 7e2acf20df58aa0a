namespace LANNOTRA
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The DI channels, from @AA: Active/Inactive with module.hasDIActive, else ON/OFF.
    /// </summary>
    public class DICtrl : ModuleCtrl
    {
        private Label[] lbDI;

        #region public DICtrl(CIO io, bool offline)
        public DICtrl(CIO io, bool offline)
            : base(io, offline)
        {
            lbDI = AddChannelRows("DI", io.module.diCh, "Digital Input")[0];
        }
        #endregion public DICtrl(CIO io, bool offline)

        #region public void UpdateDI()
        /// <summary>
        /// The answer to @AA is >OOII: DO bits, then DI bits, in hex.
        /// </summary>
        public void UpdateDI()
        {
            string bits = Ask("@" + io.AA, ">");
            if (bits != null)
            {
                bool active = io.module.hasDIActive;
                ShowBits(lbDI, Convert.ToInt32(bits.Substring(2, 2), 16), active ? "Active" : "ON", active ? "Inactive" : "OFF");
            }
        }
        #endregion public void UpdateDI()
    }
}
