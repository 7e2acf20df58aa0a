namespace LANNOTRA
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>
    /// A row per AO channel: the value read back, an entry and its Write button, and with
    /// multiTypeCode the channel's type code.
    /// </summary>
    public class AOCtrl : TypeCodeCtrl
    {
        private bool multiTypeCode;
        private Label[] lbValue;
        private TextBox[] txtValue;

        #region public AOCtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes)
        public AOCtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes)
            : base(io, offline, supportTypeCodes, io.module.aoCh, io.module.aiCh)
        {
            this.multiTypeCode = multiTypeCode;
            int count = io.module.aoCh;
            lbValue = AddChannelColumns("AO ", count, "Read Back")[0];
            txtValue = new TextBox[count];
            string[] names = new string[supportTypeCodes.Length];
            for (int k = 0; k < names.Length; k++)
            {
                names[k] = Var.gsRangeCode[0x30 + (supportTypeCodes[k] & 0x0F)];
            }
            AddLabel("New Value", 180, 10, 90);
            AddLabel(multiTypeCode ? "Type Code" : string.Empty, 350, 10, 160);
            for (short ch = 0; ch < count; ch++)
            {
                int y = 10 + (ch + 1) * rowHeight;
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
                    AddTypeList(ch, 350, y, names);
                }
            }
            Width = 520;
        }
        #endregion public AOCtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes)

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
        /// else a decimal number. decimal.Parse refuses NaN and the infinities, which double.Parse
        /// would take; an entry that does not parse is refused and nothing is sent.
        /// </summary>
        private void Write_Click(object sender, EventArgs e)
        {
            short ch = (short)((Button)sender).Tag;
            short format = (short)(io.FF & 3);
            try
            {
                double value = format == 2 ? Convert.ToInt32(txtValue[ch].Text, 16) :
                    (double)decimal.Parse(txtValue[ch].Text, NumberStyles.Float | NumberStyles.AllowThousands,
                    CultureInfo.InvariantCulture);
                CmdDebug cmdDebug = new CmdDebug("AO " + ch);
                AOProtocol.Write_AO(io, ref cmdDebug, ch, format, value, 0);
            }
            catch (Exception exc) when (exc is FormatException || exc is ArgumentException || exc is OverflowException)
            {
                EventCenter.Raise("\"" + txtValue[ch].Text + "\" is not a value in " + Var.formatString[format], "Write AO");
            }
        }
        #endregion private void Write_Click(object sender, EventArgs e)
    }
}
