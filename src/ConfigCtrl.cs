namespace LANNOTRA
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The communication settings of a module: address, baud rate, parity (with supportParity)
    /// and, for remote modules, the protocol. It reads and writes the whole configuration,
    /// %AANNTTCCFF, for the window.
    /// </summary>
    public class ConfigCtrl : ModuleCtrl
    {
        /// <summary>
        /// Baud rate codes 03h to 0Ah, from index 0 of the baud list on.
        /// </summary>
        private const int firstBaudCode = 3;

        private TextBox txtAddress;
        private ComboBox cboBaud;
        private ComboBox cboParity;
        private ComboBox cboProtocol;

        /// <summary>
        /// CC as the module last told it: baud code in bits 0-5, parity in bits 6-7.
        /// </summary>
        private byte CC = 6;

        /// <summary>
        /// False while the DIP switches select hardware configuration.
        /// </summary>
        private bool softwareConfig = true;

        #region public ConfigCtrl(CIO io, bool offline, bool supportParity, bool supportDelay, bool supportModbusEngineer, bool supportModuleTypeCode)
        public ConfigCtrl(CIO io, bool offline, bool supportParity, bool supportDelay,
            bool supportModbusEngineer, bool supportModuleTypeCode)
            : base(io, offline)
        {
            int y = 10;
            AddLabel("Address (hex)", 8, y, 110);
            txtAddress = new TextBox();
            txtAddress.SetBounds(125, y + 1, 124, rowHeight - 4);
            Controls.Add(txtAddress);
            y += rowHeight;
            AddLabel("Baud Rate", 8, y, 110);
            cboBaud = AddList(new object[] { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 }, y);
            if (supportParity)
            {
                y += rowHeight;
                AddLabel("Parity", 8, y, 110);
                cboParity = AddList(new object[] { "None", "Even", "Odd", "None, 2 stop bits" }, y);
            }
            if (io.isRemote)
            {
                y += rowHeight;
                AddLabel("Protocol", 8, y, 110);
                cboProtocol = AddList(new object[] { "DCON", "Modbus RTU" }, y);
                cboProtocol.SelectedIndex = io.remoteProtocol;
                cboProtocol.SelectedIndexChanged += new EventHandler(cboProtocol_SelectedIndexChanged);
            }
            Width = 260;
            Height = y + rowHeight + 4;
        }
        #endregion public ConfigCtrl(CIO io, bool offline, bool supportParity, bool supportDelay, bool supportModbusEngineer, bool supportModuleTypeCode)

        #region private ComboBox AddList(object[] items, int y)
        private ComboBox AddList(object[] items, int y)
        {
            ComboBox cbo = new ComboBox();
            cbo.DropDownStyle = ComboBoxStyle.DropDownList;
            cbo.Items.AddRange(items);
            cbo.SetBounds(125, y, 124, rowHeight - 2);
            Controls.Add(cbo);
            return cbo;
        }
        #endregion private ComboBox AddList(object[] items, int y)

        #region public void GetConfig(out byte TT, out byte FF)
        /// <summary>
        /// Online, reads the configuration ($AA2) into io.TT, io.FF and the inputs; offline, shows
        /// what io holds, with the baud rate of the slot's stored MODULE_CONFIG.
        /// </summary>
        public void GetConfig(out byte TT, out byte FF)
        {
            string config;
            int length = -1;
            if (offline)
            {
                config = OffLineIO.GetCmd(io.slotLocate, "MODULE_CONFIG", out length);
                config = length == -1 ? null : config.Substring(4);
            }
            else
            {
                config = Ask("$" + io.AA + "2", "!" + io.AA);
            }
            if (config != null)
            {
                io.TT = Convert.ToByte(config.Substring(0, 2), 16);
                CC = Convert.ToByte(config.Substring(2, 2), 16);
                io.FF = Convert.ToByte(config.Substring(4, 2), 16);
            }
            txtAddress.Text = io.AA;
            cboBaud.SelectedIndex = (CC & 0x3F) - firstBaudCode;
            if (cboParity != null)
            {
                cboParity.SelectedIndex = CC >> 6;
            }
            TT = io.TT;
            FF = io.FF;
        }
        #endregion public void GetConfig(out byte TT, out byte FF)

        #region public void SetFFBit(int bit, byte value)
        public void SetFFBit(int bit, byte value)
        {
            if (value != 0)
            {
                io.FF = (byte)(io.FF | (1 << bit));
            }
            else
            {
                io.FF = (byte)(io.FF & ~(1 << bit));
            }
        }
        #endregion public void SetFFBit(int bit, byte value)

        #region public short UpdateModuleConfig(byte TT)
        /// <summary>
        /// Writes TT, io.FF and the address and CC of the inputs. Online it sends %AANNTTCCFF and
        /// returns 0 when address and baud are kept, else the command's length, as the module now
        /// answers elsewhere; refused, it reads the module's configuration back. Offline it stores
        /// the command as the slot's MODULE_CONFIG.
        /// </summary>
        public short UpdateModuleConfig(byte TT)
        {
            if (!softwareConfig)
            {
                EventCenter.ConfigEvent(EventCenter.EventLevel.ErrorToZTConfig, "Set Module Configurations",
                    "Hardware configuration");
                return 0;
            }
            int address = Convert.ToInt32(txtAddress.Text, 16);
            byte cc = (byte)(cboBaud.SelectedIndex + firstBaudCode);
            if (cboParity != null)
            {
                cc |= (byte)(cboParity.SelectedIndex << 6);
            }
            string data = Utility.Hex(address, 2) + Utility.Hex(TT, 2) + Utility.Hex(cc, 2) + Utility.Hex(io.FF, 2);
            int length;
            if (offline)
            {
                OffLineIO.SetCmd(io, io.netAddress, io.slotLocate, out length, "25", "MODULE_CONFIG", data);
                io.TT = TT;
                CC = cc;
                return 0;
            }
            string command = "%" + io.AA + data;
            string answer = io.Send(command, 0);
            if (answer != "!" + Utility.Hex(address, 2))
            {
                EventCenter.ConfigEvent(EventCenter.EventLevel.ErrorToNameConfig, "Set Module Configurations",
                    command + " refused: " + answer);
                GetConfig(out _, out _);
                return 0;
            }
            io.TT = TT;
            if (address == io.netAddress && cc == CC)
            {
                return 0;
            }
            io.netAddress = address;
            CC = cc;
            return (short)command.Length;
        }
        #endregion public short UpdateModuleConfig(byte TT)

        #region public bool UpdateZTSoftwareConfig(byte[] dipArray)
        /// <summary>
        /// True when switch 6 selects software configuration; until then the configuration is not
        /// written.
        /// </summary>
        public bool UpdateZTSoftwareConfig(byte[] dipArray)
        {
            softwareConfig = dipArray[6] == 1;
            return softwareConfig;
        }
        #endregion public bool UpdateZTSoftwareConfig(byte[] dipArray)

        #region private void cboProtocol_SelectedIndexChanged(object sender, EventArgs e)
        /// <summary>
        /// Makes the chosen protocol the remote module's, stores $AAPN as the slot's PROTOCOL and
        /// tells the window.
        /// </summary>
        private void cboProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            int length;
            io.remoteProtocol = cboProtocol.SelectedIndex;
            OffLineIO.SetCmd(io, io.netAddress, io.slotLocate, out length, "24", "PROTOCOL", "P" + io.remoteProtocol);
            EventCenter.ProtocolChanged(io.remoteProtocol);
        }
        #endregion private void cboProtocol_SelectedIndexChanged(object sender, EventArgs e)
    }
}
