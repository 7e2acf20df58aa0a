/*
 * Runs the window as a remote or offline module and checks what reaches OffLineIO's table and what
 * the simulator holds afterwards. Remote windows are opened with the word remote and a slot
 * number, or built from a CIO whose remote and offline flags are set. OffLineIO.GetCmd reads a key
 * of a slot back. The simulator's answers show what was sent to the module. One test also
 * subscribes to EventCenter's configuration events to record each command title in the order it is
 * sent.
 */
namespace LANNOTRA.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;
    using static Harness;

    /// <summary>
    /// Remote modules, configured offline and written from the offline table, and modules with
    /// no device.
    /// </summary>
    public class RemoteTests
    {
        /// <summary>
        /// A type code chosen on a remote 7024 patches its MODULE_CONFIG; writing stores it with
        /// the comment and sends it to the module, with a new address and protocol.
        /// </summary>
        [Fact]
        public void RemoteModuleIsWrittenFromTheOfflineTable()
        {
            using (Harness h = new Harness("7024", "A200", "tt=32"))
            {
                // The window is opened on slot 1, the slot that GetCmd reads below.
                UI_AO w = h.Open("remote", "1");
                Button setting = Find<Button>(w, "btnSetting");
                string title = null;
                string[] about = null;
                bool commentAbove = false;
                string patched = null;
                int length;
                h.Run(() =>
                {
                    title = w.Text;
                    about = Items(Find<ListBox>(w, "lstAbout").Items);
                    iniComment comment = All<iniComment>(w).Single();
                    // Bounds are compared in pixels: the comment box must end above the top of the
                    // setting button.
                    commentAbove = comment.Bottom < setting.Top;
                    Find<ComboBox>(w, "cboTypeCode").SelectedIndex = 4;
                    // Read right after the type code changes and before anything is written, this
                    // gives the patched MODULE_CONFIG on its own.
                    patched = OffLineIO.GetCmd(1, "MODULE_CONFIG", out length);
                    All<TextBox>(comment).Single().Text = "rack 2";
                    // A new address of 05 and the last configuration combo box at index 1 are why
                    // the simulator is then queried at address 05.
                    All<ConfigCtrl>(w).Single().Controls.OfType<TextBox>().Single().Text = "05";
                    All<ConfigCtrl>(w).Single().Controls.OfType<ComboBox>().Last().SelectedIndex = 1;
                    Find<ComboBox>(w, "cboDataFormat").SelectedIndex = 0;
                    Click(setting);
                });
                Assert.Equal("7024 Firmware[A200] [Offline Configuration]", title);
                Assert.Equal("Write Configurations to I/O Module", setting.Text);
                Assert.True(commentAbove);
                // Every line of the About list must be the DLL version line.
                Assert.All(about, line => Assert.Equal("UI_AO.dll Version :1.0.0.0", line));
                Assert.Equal("2501340600", patched);
                string[] ini = File.ReadAllLines(OffLineIO.iniFile);
                // The stored value differs from the patched 2501340600 in two places, 05 for 01 at
                // the address and 02 for 00 at the end.
                Assert.Contains("MODULE_CONFIG=2505340602", ini);
                Assert.Contains("COMMENT=rack 2", ini);
                Assert.Equal("!05340602", h.Sim.Answer("$052"));
                Assert.Equal("!0511", h.Sim.Answer("$05P"));
            }
        }

        /// <summary>
        /// A remote module of an 87K unit has no comment control: its window still loads the
        /// configuration, and writing it reports no error.
        /// </summary>
        [Fact]
        public void RemoteUnitModuleLoadsAndWritesItsConfiguration()
        {
            using (Harness h = new Harness("7024", "A200"))
            {
                // ReadModule is called before the remote and offline flags are set, and the window
                // is then built on this CIO with ru87K set.
                CIO io = new CIO("127.0.0.1:" + h.Sim.Port, 1);
                io.ReadModule();
                io.isRemote = io.isOffline = true;
                io.slotLocate = 3;
                io.module.ru87K = true;
                // Setting h.Window directly lets Run drive this window; Open would create another
                // one.
                UI_AO w = h.Window = new UI_AO(io, true);
                string format = null;
                h.Run(() =>
                {
                    format = Find<ComboBox>(w, "cboDataFormat").Text;
                    Click(Find<Button>(w, "btnSetting"));
                });
                Assert.Equal("Engineering Unit", format);
                // An empty Messages list means no message box appeared during the write.
                Assert.Empty(h.Messages);
            }
        }

        /// <summary>
        /// With Modbus, a data format chosen on a remote 7022 is written to each AO channel as
        /// value, power-on and safe value; the DCON protocol chosen rebuilds the format list.
        /// </summary>
        [Fact]
        public void RemoteModbusFormatAndProtocol()
        {
            List<string> sent = new List<string>();
            // Records the title of each configuration event, which here is the command sent.
            EventCenter.ConfigEventHandler log = (grade, title, message) => sent.Add(title);
            using (Harness h = new Harness("7022", "B202", "protocol=1", "ff=02"))
            {
                UI_AO w = h.Open("remote", "2");
                ComboBox format = Find<ComboBox>(w, "cboDataFormat");
                string[] modbus = Items(format.Items);
                string[] dcon = null;
                int length;
                // Subscribed after the window is built and its Modbus items read, so only commands
                // from the steps are recorded.
                EventCenter.doConfigEvent += log;
                h.Run(
                    () => format.SelectedIndex = 1,
                    () =>
                    {
                        All<ConfigCtrl>(w).Single().Controls.OfType<ComboBox>().Last().SelectedIndex = 0;
                        dcon = Items(format.Items);
                    });
                EventCenter.doConfigEvent -= log;
                Assert.Equal(new[] { "2's Complement HEX", "Engineering Unit" }, modbus);
                // Two groups of five titles that differ only in the channel digit, 0 in the first
                // group and 1 in the second, one group per AO channel.
                Assert.Equal(new[] { "#010000", "#010000", "$0140", "#010000", "~0150", "#011000", "#011000", "$0141", "#011000", "~0151" },
                    sent);
                // After the protocol box is set to index 0, the format list is rebuilt to exactly
                // Var.formatString.
                Assert.Equal(Var.formatString, dcon);
                // The protocol choice is stored under slot 2's PROTOCOL key.
                Assert.Equal("24P0", OffLineIO.GetCmd(2, "PROTOCOL", out length));
            }
        }

        /// <summary>
        /// Built from offline words with no address, the window sends nothing, so Harness takes the
        /// step from inside the monitor loop; writing must store the type code in the ini file.
        /// </summary>
        [Fact]
        public void OfflineModuleStoresItsConfiguration()
        {
            using (Harness h = new Harness("7021", "A200"))
            {
                // Setting h.Window directly makes Run drive this offline window.
                UI_AO w = h.Window = Program.CreateWindow(new[] { "offline", "7021" });
                string title = null;
                h.Run(() =>
                {
                    title = w.Text;
                    Find<ComboBox>(w, "cboTypeCode").SelectedIndex = 1;
                    Click(Find<Button>(w, "btnSetting"));
                });
                Assert.Equal("7021 [Offline Configuration]", title);
                string[] ini = File.ReadAllLines(OffLineIO.iniFile);
                // MODULE_CONFIG is taken as the fourth line after the [Slot-1] header.
                Assert.Equal("MODULE_CONFIG=2501310600", ini.SkipWhile(l => l != "[Slot-1]").Skip(3).First());
            }
        }
    }
}
