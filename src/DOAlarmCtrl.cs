/*
 * Shows DO alarm outputs from values a caller passes in, never asking the module: the constructor
 * builds one row of labels, and each update rewrites their texts.
 */
namespace LANNOTRA
{
    using System.Windows.Forms;

    /// <summary>
    /// The DO alarm outputs that aiAlarmCtrl hands on.
    /// </summary>
    public class DOAlarmCtrl : ModuleCtrl
    {
        private Label[] lbDO;

        #region public DOAlarmCtrl(CIO io, bool offline, short doCh)
        public DOAlarmCtrl(CIO io, bool offline, short doCh)
            : base(io, offline)
        {
            lbDO = AddChannelRows("DO", doCh, "Alarm Output")[0];
        }
        #endregion public DOAlarmCtrl(CIO io, bool offline, short doCh)

        #region public void UpdateAlarmDO(short[] doValue)
        /// <summary>
        /// doValue needs at least as many entries as the doCh given to the constructor; any extra
        /// entries are ignored.
        /// </summary>
        public void UpdateAlarmDO(short[] doValue)
        {
            for (int ch = 0; ch < lbDO.Length; ch++)
            {
                // Any nonzero value shows ON, so 2 or -1 count the same as 1.
                lbDO[ch].Text = doValue[ch] != 0 ? "ON" : "OFF";
            }
        }
        #endregion public void UpdateAlarmDO(short[] doValue)
    }
}
