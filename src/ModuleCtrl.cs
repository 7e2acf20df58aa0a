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

        #region protected Label[][] AddChannelRows(string prefix, int count, params string[] titles)
        /// <summary>
        /// Channel names prefix + n over count columns, then a row of value labels for each title;
        /// returns the labels by row and channel.
        /// </summary>
        protected Label[][] AddChannelRows(string prefix, int count, params string[] titles)
        {
            Label[][] rows = new Label[titles.Length][];
            for (int row = 0; row < titles.Length; row++)
            {
                int y = 10 + (row + 1) * rowHeight;
                AddLabel(titles[row], 10, y, 120);
                rows[row] = new Label[count];
                for (int ch = 0; ch < count; ch++)
                {
                    rows[row][ch] = AddValue(140 + ch * 75, y, 65);
                }
            }
            for (int ch = 0; ch < count; ch++)
            {
                AddLabel(prefix + ch, 140 + ch * 75, 10, 65);
            }
            Width = 150 + count * 75;
            Height = 20 + (titles.Length + 1) * rowHeight;
            return rows;
        }
        #endregion protected Label[][] AddChannelRows(string prefix, int count, params string[] titles)

        #region protected Label[][] AddChannelColumns(string prefix, int count, params string[] titles)
        /// <summary>
        /// A row per channel, named prefix + n, with a value label under each title; returns the
        /// labels by column and channel.
        /// </summary>
        protected Label[][] AddChannelColumns(string prefix, int count, params string[] titles)
        {
            Label[][] columns = new Label[titles.Length][];
            for (int column = 0; column < titles.Length; column++)
            {
                AddLabel(titles[column], 80 + column * 95, 10, 85);
                columns[column] = new Label[count];
                for (int ch = 0; ch < count; ch++)
                {
                    columns[column][ch] = AddValue(80 + column * 95, 10 + (ch + 1) * rowHeight, 85);
                }
            }
            for (int ch = 0; ch < count; ch++)
            {
                AddLabel(prefix + ch, 10, 10 + (ch + 1) * rowHeight, 60);
            }
            Width = 80 + titles.Length * 95;
            Height = 20 + (count + 1) * rowHeight;
            return columns;
        }
        #endregion protected Label[][] AddChannelColumns(string prefix, int count, params string[] titles)

        #region protected static void ShowBits(Label[] labels, int bits, string on, string off)
        /// <summary>
        /// Shows bit n of bits in labels[n] as on or off.
        /// </summary>
        protected static void ShowBits(Label[] labels, int bits, string on, string off)
        {
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].Text = ((bits >> i) & 1) == 1 ? on : off;
            }
        }
        #endregion protected static void ShowBits(Label[] labels, int bits, string on, string off)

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
