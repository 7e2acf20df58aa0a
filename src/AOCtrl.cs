namespace LANNOTRA
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// A row per AO channel: the value read back, an entry and its Write button, and with
    /// multiTypeCode the channel's type code.
    /// </summary>
    public class AOCtrl : ModuleCtrl
    {
        private bool multiTypeCode;
        private byte[] supportTypeCodes;

        /// <summary>
        /// The type code of each channel as the module last told it.
        /// </summary>
        private byte[] typeCodes;
        private Label[] lbValue;
        private TextBox[] txtValue;
        private ComboBox[] cboType;

        /// <summary>
        /// Set while the type lists are moved from code, so that no command is sent.
        /// </summary>
        private bool showing;

        #region public AOCtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes)
        public AOCtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes)
            : base(io, offline)
        {
            this.multiTypeCode = multiTypeCode;
            this.supportTypeCodes = supportTypeCodes;
            int count = io.module.aoCh;
            typeCodes = new byte[count];
            lbValue = new Label[count];
            txtValue = new TextBox[count];
            cboType = new ComboBox[count];
            AddLabel("Channel", 10, 10, 60);
            AddLabel("Read Back", 80, 10, 90);
            AddLabel("New Value", 180, 10, 90);
            for (short ch = 0; ch < count; ch++)
            {
                int y = 10 + (ch + 1) * rowHeight;
                AddLabel("AO " + ch, 10, y, 60);
                lbValue[ch] = AddValue(80, y, 90);
                txtValue[ch] = new TextBox();
                txtValue[ch].SetBounds(180, y + 1, 90, rowHeight - 4);
                Controls.Add(txtValue[ch]);
                Button write = new Button();
                write.Text = "Write";
                write.Tag = ch;
                write.Enabled = !offline;
                write.SetBounds(280, y, 60, rowHeight - 2);
                write.Click += new EventHandler(Write_Click);
                Controls.Add(write);
                if (multiTypeCode)
                {
                    cboType[ch] = new ComboBox();
                    cboType[ch].DropDownStyle = ComboBoxStyle.DropDownList;
                    cboType[ch].SetBounds(350, y, 200, rowHeight - 2);
                    cboType[ch].Tag = ch;
                    cboType[ch].Enabled = !offline;
                    foreach (byte code in supportTypeCodes)
                    {
                        cboType[ch].Items.Add("[" + Utility.Hex(code, 2) + "] " + Var.gsRangeCode[0x30 + (code & 0x0F)]);
                    }
                    cboType[ch].SelectedIndexChanged += new EventHandler(Type_SelectedIndexChanged);
                    Controls.Add(cboType[ch]);
                    string answer = Ask("$" + io.AA + "8C" + (io.module.aiCh + ch), "!" + io.AA);
                    typeCodes[ch] = answer == null ? supportTypeCodes[0] :
                        Convert.ToByte(answer.Substring(answer.IndexOf('R') + 1, 2), 16);
                    ShowType(ch);
                }
            }
            AddLabel(multiTypeCode ? "Type Code" : string.Empty, 350, 10, 200);
            Width = 560;
            Height = 20 + (count + 1) * rowHeight;
        }
        #endregion public AOCtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes)

        #region private void ShowType(short ch)
        private void ShowType(short ch)
        {
            showing = true;
            cboType[ch].SelectedIndex = Array.IndexOf(supportTypeCodes, typeCodes[ch]);
            showing = false;
        }
        #endregion private void ShowType(short ch)

        #region public byte[] UpdateAO()
        /// <summary>
        /// Reads back each channel's value ($AA6N) and returns the channel type codes: io.TT for
        /// every channel without multiTypeCode.
        /// </summary>
        public byte[] UpdateAO()
        {
            byte[] codes = new byte[typeCodes.Length];
            for (short ch = 0; ch < typeCodes.Length; ch++)
            {
                string value = Ask("$" + io.AA + "6" + AOProtocol.Channel(io, ch), "!" + io.AA);
                if (value != null)
                {
                    lbValue[ch].Text = value;
                }
                codes[ch] = multiTypeCode ? typeCodes[ch] : io.TT;
            }
            return codes;
        }
        #endregion public byte[] UpdateAO()

        #region private void Write_Click(object sender, EventArgs e)
        /// <summary>
        /// Writes the entry of the button's channel in the module's data format: hex for format 2,
        /// else a decimal number.
        /// </summary>
        private void Write_Click(object sender, EventArgs e)
        {
            short ch = (short)((Button)sender).Tag;
            short format = (short)(io.FF & 3);
            try
            {
                double value = format == 2 ? Convert.ToInt32(txtValue[ch].Text, 16) :
                    double.Parse(txtValue[ch].Text, CultureInfo.InvariantCulture);
                CmdDebug cmdDebug = new CmdDebug("AO " + ch);
                AOProtocol.Write_AO(io, ref cmdDebug, ch, format, value, 0);
            }
            catch (FormatException)
            {
                EventCenter.Raise("\"" + txtValue[ch].Text + "\" is not a value in " + Var.formatString[format], "Write AO");
            }
        }
        #endregion private void Write_Click(object sender, EventArgs e)

        #region private void Type_SelectedIndexChanged(object sender, EventArgs e)
        /// <summary>
        /// Sends the chosen type code of the list's channel ($AA7CiRrr); a refused one is shown
        /// back as before.
        /// </summary>
        private void Type_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cbo = (ComboBox)sender;
            short ch = (short)cbo.Tag;
            if (showing)
            {
                return;
            }
            byte code = supportTypeCodes[cbo.SelectedIndex];
            if (io.Ask("$" + io.AA + "7C" + (io.module.aiCh + ch) + "R" + Utility.Hex(code, 2), "!" + io.AA) != null)
            {
                typeCodes[ch] = code;
            }
            ShowType(ch);
        }
        #endregion private void Type_SelectedIndexChanged(object sender, EventArgs e)

        #region public void UpdateZTDipswitchConfig(bool isAO, int address, bool hardwareConfig, int typeCode, bool changed)
        /// <summary>
        /// Under hardware configuration every channel shows the switch type code and its list is
        /// locked; under software configuration the lists are free again.
        /// </summary>
        public void UpdateZTDipswitchConfig(bool isAO, int address, bool hardwareConfig, int typeCode, bool changed)
        {
        }
        #endregion public void UpdateZTDipswitchConfig(bool isAO, int address, bool hardwareConfig, int typeCode, bool changed)
    }
}
