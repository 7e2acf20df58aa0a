namespace LANNOTRA
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The comment of a remote or slot module's offline configuration, and the writing of that
    /// configuration to the module.
    /// </summary>
    public class iniComment : ModuleCtrl
    {
        private TextBox txtComment;

        #region public iniComment(CIO io)
        public iniComment(CIO io)
            : base(io, false)
        {
            AddLabel("Comment", 0, 0, 70);
            txtComment = new TextBox();
            txtComment.SetBounds(75, 1, 225, rowHeight - 4);
            Controls.Add(txtComment);
            Size = new System.Drawing.Size(300, rowHeight);
        }
        #endregion public iniComment(CIO io)

        #region public void ToRemote()
        /// <summary>
        /// Stores the comment with the slot's commands and sends the stored PROTOCOL and
        /// MODULE_CONFIG commands to the module, each the character of its hex code, the address
        /// and its data. PROTOCOL goes first, while the module still answers at the address.
        /// </summary>
        public void ToRemote()
        {
            int length;
            OffLineIO.SetCmd(io, io.netAddress, io.slotLocate, out length, string.Empty, "COMMENT", txtComment.Text);
            foreach (string name in new[] { "PROTOCOL", "MODULE_CONFIG" })
            {
                string cmd = OffLineIO.GetCmd(io.slotLocate, name, out length);
                if (length != -1)
                {
                    io.Send((char)Convert.ToByte(cmd.Substring(0, 2), 16) + io.AA + cmd.Substring(2), 0);
                }
            }
        }
        #endregion public void ToRemote()
    }
}
