namespace LANNOTRA
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The module's DIP switches, drawn as a column of slide switches, and what they select, read
    /// with $AAD. Four switches (LC221): 0 INIT (address 0), 1 software (1) or hardware (0)
    /// configuration, 2 DCON (1) or Modbus RTU (0), 3 address 64 + rotary + 16 (else 64 +
    /// rotary). Twelve switches (Z models): 0-5 address, 6 software configuration, 7 format (1
    /// hex), 8-11 type code.
    /// </summary>
    public class dipSwCtrl : ModuleCtrl
    {
        private int count;
        private Color color;

        /// <summary>
        /// The switch bits and the rotary switch as the module last told them.
        /// </summary>
        private int bits;
        private int rotary;

        #region public dipSwCtrl(CIO io, bool offline, int height, int count, Color color)
        public dipSwCtrl(CIO io, bool offline, int height, int count, Color color)
            : base(io, offline)
        {
            this.count = count;
            this.color = color;
            Size = new Size(90, height);
            DoubleBuffered = true;
        }
        #endregion public dipSwCtrl(CIO io, bool offline, int height, int count, Color color)

        #region public void UpdateDipSwich(byte[] dipArray, out int address, out bool hardwareConfig, out int format, out int typeCode, out bool changed)
        /// <summary>
        /// Reads the switches (!AASSSRR: switch bits, rotary switch), sets dipArray[n] to switch
        /// n and decodes them; format is 1 for hex. changed tells whether they moved since the
        /// last read.
        /// </summary>
        public void UpdateDipSwich(byte[] dipArray, out int address, out bool hardwareConfig, out int format, out int typeCode, out bool changed)
        {
            string answer = Ask("$" + io.AA + "D", "!" + io.AA);
            changed = false;
            if (answer != null)
            {
                int newBits = Convert.ToInt32(answer.Substring(0, 3), 16);
                int newRotary = Convert.ToInt32(answer.Substring(3, 2), 16);
                changed = newBits != bits || newRotary != rotary;
                bits = newBits;
                rotary = newRotary;
            }
            Protocol.toBinary((uint)bits, count, dipArray);
            if (count == 4)
            {
                address = dipArray[0] == 1 ? 0 : 64 + rotary + 16 * dipArray[3];
                hardwareConfig = dipArray[1] == 0;
                format = 1 - dipArray[2];
                typeCode = 0;
            }
            else
            {
                address = bits & 0x3F;
                hardwareConfig = dipArray[6] == 0;
                format = dipArray[7];
                typeCode = (bits >> 8) & 0x0F;
            }
            Invalidate();
        }
        #endregion public void UpdateDipSwich(byte[] dipArray, out int address, out bool hardwareConfig, out int format, out int typeCode, out bool changed)

        #region protected override void OnPaint(PaintEventArgs e)
        /// <summary>
        /// Each switch is its number and a slot whose knob is right when the switch is on.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int pitch = Height / count;
            using (Pen pen = new Pen(color))
            using (Brush brush = new SolidBrush(color))
            {
                for (int i = 0; i < count; i++)
                {
                    int y = i * pitch + (pitch - 14) / 2;
                    e.Graphics.DrawString(i.ToString(), Font, brush, 4, y);
                    e.Graphics.DrawRectangle(pen, 30, y, 50, 14);
                    e.Graphics.FillRectangle(brush, ((bits >> i) & 1) == 1 ? 55 : 30, y, 25, 14);
                }
            }
        }
        #endregion protected override void OnPaint(PaintEventArgs e)
    }
}
