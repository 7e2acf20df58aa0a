namespace LANNOTRA
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The latched DI states: high latches from $AAL1, low latches from $AAL0.
    /// </summary>
    public class DILatchCtrl : ModuleCtrl
    {
        private Label[][] lbLatch;

        #region public DILatchCtrl(CIO io, bool offline)
        public DILatchCtrl(CIO io, bool offline)
            : base(io, offline)
        {
            lbLatch = AddChannelRows("DI", io.module.diCh, "High Latch", "Low Latch");
        }
        #endregion public DILatchCtrl(CIO io, bool offline)

        #region public void UpdateDILatch()
        /// <summary>
        /// Each answer is !II00, the latch bits in hex.
        /// </summary>
        public void UpdateDILatch()
        {
            for (int low = 0; low < 2; low++)
            {
                string bits = Ask("$" + io.AA + "L" + (1 - low), "!");
                if (bits != null)
                {
                    ShowBits(lbLatch[low], Convert.ToInt32(bits.Substring(0, 2), 16), "Latched", "-");
                }
            }
        }
        #endregion public void UpdateDILatch()
    }
}
