namespace LANNOTRA
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Channels with a type code each, read with $AA8Ci and chosen with $AA7CiRrr among the
    /// supported codes; i counts the AI channels first, then the AO channels.
    /// </summary>
    public class TypeCodeCtrl : ModuleCtrl
    {
        private byte[] supportTypeCodes;
        private ComboBox[] cboType;

        /// <summary>
        /// The module's number i of this control's channel 0.
        /// </summary>
        private int firstChannel;

        /// <summary>
        /// Set while the type lists are moved from code, so that no command is sent.
        /// </summary>
        private bool showing;

        /// <summary>
        /// The type code of each channel as the module last told it.
        /// </summary>
        protected byte[] typeCodes;

        #region protected TypeCodeCtrl(CIO io, bool offline, byte[] supportTypeCodes, int count, int firstChannel)
        protected TypeCodeCtrl(CIO io, bool offline, byte[] supportTypeCodes, int count, int firstChannel)
            : base(io, offline)
        {
            this.supportTypeCodes = supportTypeCodes;
            this.firstChannel = firstChannel;
            typeCodes = new byte[count];
            cboType = new ComboBox[count];
        }
        #endregion protected TypeCodeCtrl(CIO io, bool offline, byte[] supportTypeCodes, int count, int firstChannel)

        #region protected void AddTypeList(int ch, int x, int y, string[] names)
        /// <summary>
        /// Adds the type list of channel ch, names[k] naming supportTypeCodes[k], and shows the
        /// channel's type code.
        /// </summary>
        protected void AddTypeList(int ch, int x, int y, string[] names)
        {
            cboType[ch] = new ComboBox();
            cboType[ch].DropDownStyle = ComboBoxStyle.DropDownList;
            cboType[ch].SetBounds(x, y, 160, rowHeight - 2);
            cboType[ch].Tag = ch;
            cboType[ch].Enabled = !offline;
            for (int k = 0; k < supportTypeCodes.Length; k++)
            {
                cboType[ch].Items.Add("[" + Utility.Hex(supportTypeCodes[k], 2) + "] " + names[k]);
            }
            cboType[ch].SelectedIndexChanged += new EventHandler(Type_SelectedIndexChanged);
            Controls.Add(cboType[ch]);
            ReadType(ch);
        }
        #endregion protected void AddTypeList(int ch, int x, int y, string[] names)

        #region private void ReadType(int ch)
        /// <summary>
        /// Shows channel ch's type code as the module answers $AA8Ci with !AACiRrr; offline, the
        /// first supported code.
        /// </summary>
        private void ReadType(int ch)
        {
            string answer = Ask("$" + io.AA + "8C" + (firstChannel + ch), "!" + io.AA);
            typeCodes[ch] = answer == null ? supportTypeCodes[0] :
                Convert.ToByte(answer.Substring(answer.IndexOf('R') + 1, 2), 16);
            ShowType(ch);
        }
        #endregion private void ReadType(int ch)

        #region private void ShowType(int ch)
        private void ShowType(int ch)
        {
            showing = true;
            cboType[ch].SelectedIndex = Array.IndexOf(supportTypeCodes, typeCodes[ch]);
            showing = false;
        }
        #endregion private void ShowType(int ch)

        #region private void Type_SelectedIndexChanged(object sender, EventArgs e)
        /// <summary>
        /// Sends the chosen type code of the list's channel; a refused one is shown back as
        /// before.
        /// </summary>
        private void Type_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cbo = (ComboBox)sender;
            int ch = (int)cbo.Tag;
            if (showing)
            {
                return;
            }
            byte code = supportTypeCodes[cbo.SelectedIndex];
            if (io.Ask("$" + io.AA + "7C" + (firstChannel + ch) + "R" + Utility.Hex(code, 2), "!" + io.AA) != null)
            {
                typeCodes[ch] = code;
            }
            ShowType(ch);
        }
        #endregion private void Type_SelectedIndexChanged(object sender, EventArgs e)

        #region public void UpdateZTDipswitchConfig(bool isAO, int address, bool hardwareConfig, int typeCode, bool changed)
        /// <summary>
        /// Under hardware configuration every channel shows the switch type code and its list is
        /// locked; when the switches change to software configuration, the lists show the
        /// module's codes again and are free.
        /// </summary>
        public void UpdateZTDipswitchConfig(bool isAO, int address, bool hardwareConfig, int typeCode, bool changed)
        {
            for (int ch = 0; ch < typeCodes.Length && cboType[ch] != null; ch++)
            {
                if (hardwareConfig)
                {
                    typeCodes[ch] = (byte)typeCode;
                    ShowType(ch);
                }
                else if (changed)
                {
                    ReadType(ch);
                }
                cboType[ch].Enabled = !hardwareConfig && !offline;
            }
        }
        #endregion public void UpdateZTDipswitchConfig(bool isAO, int address, bool hardwareConfig, int typeCode, bool changed)
    }
}
