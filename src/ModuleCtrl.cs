namespace LANNOTRA
{
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// What the module controls share: the connection, the offline flag, their assembly's name
    /// and version for the About page, and rows of labels built in code.
    /// </summary>
    public class ModuleCtrl : UserControl
    {
        /// <summary>
        /// Pixels from one row of a control to the next.
        /// </summary>
        protected const int rowHeight = 26;

        public string assemName;
        public string assemVer;
        protected CIO io;

        /// <summary>
        /// An offline control sends nothing: its updates return what it holds.
        /// </summary>
        protected bool offline;

        #region protected ModuleCtrl(CIO io, bool offline)
        protected ModuleCtrl(CIO io, bool offline)
        {
            AssemblyName name = GetType().Assembly.GetName();
            assemName = name.Name;
            assemVer = name.Version.ToString();
            this.io = io;
            this.offline = offline;
        }
        #endregion protected ModuleCtrl(CIO io, bool offline)

        #region protected Label AddLabel(string text, int x, int y, int width)
        protected Label AddLabel(string text, int x, int y, int width)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(x, y + 3);
            label.Size = new Size(width, rowHeight - 6);
            Controls.Add(label);
            return label;
        }
        #endregion protected Label AddLabel(string text, int x, int y, int width)

        #region protected Label AddValue(int x, int y, int width)
        /// <summary>
        /// A label with a border, for a value read from the module.
        /// </summary>
        protected Label AddValue(int x, int y, int width)
        {
            Label label = AddLabel(string.Empty, x, y, width);
            label.BorderStyle = BorderStyle.FixedSingle;
            label.BackColor = Color.White;
            return label;
        }
        #endregion protected Label AddValue(int x, int y, int width)

        #region protected string Ask(string command, string prefix)
        /// <summary>
        /// What follows prefix in the answer to command; null when it does not start with prefix
        /// or the control is offline.
        /// </summary>
        protected string Ask(string command, string prefix)
        {
            return offline ? null : io.Ask(command, prefix);
        }
        #endregion protected string Ask(string command, string prefix)
    }
}
