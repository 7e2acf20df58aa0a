namespace LANNOTRA
{
    using System.Windows.Forms;

    /// <summary>
    /// A row per AI channel: its value from #AA and, with multiTypeCode, its type code.
    /// </summary>
    public class AICtrl : TypeCodeCtrl
    {
        /// <summary>
        /// Characters of one value in the answer to #AA, "+dd.ddd".
        /// </summary>
        private const int valueLength = 7;

        private Label[] lbValue;
        private byte[] useTypeCodes;

        #region public AICtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes, byte[] useTypeCodes)
        /// <summary>
        /// UpdateAI fills useTypeCodes with the channel type codes.
        /// </summary>
        public AICtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes, byte[] useTypeCodes)
            : base(io, offline, supportTypeCodes, io.module.aiCh, 0)
        {
            this.useTypeCodes = useTypeCodes;
            lbValue = AddChannelColumns("AI ", io.module.aiCh, "Value")[0];
            string[] names = new string[supportTypeCodes.Length];
            for (int k = 0; k < names.Length; k++)
            {
                names[k] = Var.gsRangeCode[supportTypeCodes[k]];
            }
            for (int ch = 0; ch < io.module.aiCh && multiTypeCode; ch++)
            {
                AddTypeList(ch, 180, 10 + (ch + 1) * rowHeight, names);
            }
            AddLabel("Type Code", 180, 10, 160);
            Width = 350;
        }
        #endregion public AICtrl(CIO io, bool offline, bool multiTypeCode, byte[] supportTypeCodes, byte[] useTypeCodes)

        #region public byte[] UpdateAI()
        /// <summary>
        /// Shows the values, answered as ">" and "+dd.ddd" per channel, and returns useTypeCodes
        /// filled with the channel type codes.
        /// </summary>
        public byte[] UpdateAI()
        {
            string values = Ask("#" + io.AA, ">");
            for (int ch = 0; ch < lbValue.Length; ch++)
            {
                if (values != null)
                {
                    lbValue[ch].Text = values.Substring(ch * valueLength, valueLength);
                }
                useTypeCodes[ch] = typeCodes[ch];
            }
            return useTypeCodes;
        }
        #endregion public byte[] UpdateAI()
    }
}
