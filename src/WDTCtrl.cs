namespace LANNOTRA
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// The host watchdog: its status (~AA0) and setting (~AA2).
    /// </summary>
    public class WDTCtrl : ModuleCtrl
    {
        /// <summary>
        /// Bit of the status that the module sets once the watchdog timed out.
        /// </summary>
        private const int timeoutBit = 4;

        private Label lbStatus;
        private Label lbEnabled;
        private Label lbTimeout;
        private bool timedOut;

        #region public WDTCtrl(CIO io, bool offline)
        public WDTCtrl(CIO io, bool offline)
            : base(io, offline)
        {
            AddLabel("Host Watchdog Status", 10, 10, 160);
            lbStatus = AddValue(180, 10, 120);
            AddLabel("Host Watchdog", 10, 10 + rowHeight, 160);
            lbEnabled = AddValue(180, 10 + rowHeight, 120);
            AddLabel("Timeout", 10, 10 + 2 * rowHeight, 160);
            lbTimeout = AddValue(180, 10 + 2 * rowHeight, 120);
            Width = 320;
            Height = 20 + 3 * rowHeight;
        }
        #endregion public WDTCtrl(CIO io, bool offline)

        #region public void UpdateWDT()
        /// <summary>
        /// Shows status and setting; a timeout that is new since the last update raises one Alert.
        /// </summary>
        public void UpdateWDT()
        {
            string status = Ask("~" + io.AA + "0", "!" + io.AA);
            if (status != null)
            {
                bool timeout = (Convert.ToInt32(status, 16) & timeoutBit) != 0;
                lbStatus.Text = timeout ? "Timeout" : "OK";
                if (timeout && !timedOut)
                {
                    EventCenter.ConfigEvent(EventCenter.EventLevel.Alert, "Host WDT",
                        "The host watchdog of module " + io.module.ID + " timed out.");
                }
                timedOut = timeout;
            }
            string setting = Ask("~" + io.AA + "2", "!" + io.AA);
            if (setting != null)
            {
                lbEnabled.Text = setting[0] == '1' ? "Enabled" : "Disabled";
                lbTimeout.Text = (Convert.ToInt32(setting.Substring(1, 2), 16) / 10.0).ToString("0.0", CultureInfo.InvariantCulture) + " s";
            }
        }
        #endregion public void UpdateWDT()
    }
}
