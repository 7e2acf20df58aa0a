/*
 * Drives the window on simulated 7021, 7022 and 7024 modules and checks its pages, AO values, type
 * codes and configuration writes, and how the firmware version changes what is offered. Most tests
 * act in one Harness step and read back a full monitor pass later. They then compare with the
 * simulator's answer to a command such as $012. Other tests let the window close on its own,
 * through a new address, a lost module or the Exit button. They assert that it is disposed and
 * which message box captions the harness recorded.
 */
namespace LANNOTRA.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;
    using static Harness;

    /// <summary>
    /// The window on 7021, 7022 and 7024 modules: Configuration, AO and Host WDT pages.
    /// </summary>
    public class WindowTests
    {
        /// <summary>
        /// Channel 0 gets 1e400, beyond the range of a double, which must be refused through
        /// ExceptionEvent and leave +00.000; channel 1 gets 7.25 and reads back +07.250.
        /// </summary>
        [Fact]
        public void Window7022ShowsPagesAndWritesAndTypesAO()
        {
            using (Harness h = new Harness("7022", "B202"))
            {
                UI_AO w = h.Open();
                AOCtrl ao = All<AOCtrl>(w).Single();
                // The AO type boxes are taken once; the first is set and the second is checked,
                // because setting the first one changes what the second shows.
                ComboBox[] types = All<ComboBox>(ao).ToArray();
                string title = null;
                string[] pages = null;
                string[] about = null;
                string[] readBack = null;
                List<string> refused = new List<string>();
                // Collects each exception message so the refusal text can be compared exactly.
                EventCenter.ExceptionHandler log = (msg, source) => refused.Add(msg);
                EventCenter.ExceptionEvent += log;
                h.Run(
                    () =>
                    {
                        title = w.Text;
                        pages = Pages(w);
                        about = Items(Find<ListBox>(w, "lstAbout").Items);
                        All<TextBox>(ao).First().Text = "1e400";
                        // Each channel's value is written by the first or second button of the AO
                        // control, right after its own text box is filled.
                        Click(All<Button>(ao).First());
                        All<TextBox>(ao).ElementAt(1).Text = "7.25";
                        Click(All<Button>(ao).ElementAt(1));
                        types[0].SelectedIndex = 3;
                    },
                    () => readBack = Values(ao));
                EventCenter.ExceptionEvent -= log;
                Assert.Equal(new[] { "\"1e400\" is not a value in Engineering Unit" }, refused);
                Assert.Equal("7022 Firmware[B202]", title);
                Assert.Equal(new[] { "Configuration", "AO", "Host WDT", "About" }, pages);
                Assert.Contains("UI_AO.dll Version :1.0.0.0", about);
                Assert.Equal(new[] { "+00.000", "+07.250" }, readBack);
                Assert.Equal("[00] 0 ~ 20 mA", types[1].Text);
                // Channel 0's type code is checked in the simulator, apart from the window.
                Assert.Equal("!01C0R04", h.Sim.Answer("$018C0"));
            }
        }

        /// <summary>
        /// Type code [32], slew rate 3 and the last format are written with %AANNTTCCFF; the
        /// window then shows the voltage slew rates of [32].
        /// </summary>
        [Theory]
        [InlineData("7021", "A105", "1D", 3, "!0132060E")]
        [InlineData("7024", "A200", "1C", 6, "!0132060C")]
        public void SetModuleConfigurationsWritesTypeSlewRateAndFormat(string id, string firmware, string ff, int typeCount, string config)
        {
            // Both models start from type [31] and the given format; 7021 offers 3 type codes and
            // 7024 offers 6, and both lists begin with [30].
            using (Harness h = new Harness(id, firmware, "tt=31", "ff=" + ff))
            {
                UI_AO w = h.Open();
                ComboBox type = Find<ComboBox>(w, "cboTypeCode");
                ComboBox slew = Find<ComboBox>(w, "cboSlewRate");
                ComboBox format = Find<ComboBox>(w, "cboDataFormat");
                string[] types = Items(type.Items);
                string[] shown = null;
                h.Run(
                    () =>
                    {
                        // Before writing, [31] shows 8 mA/s; slew index 3 then reads 0.25 V/s
                        // under [32], so the slew texts follow the type's unit.
                        shown = new[] { type.Text, slew.Text };
                        type.SelectedIndex = 2;
                        slew.SelectedIndex = 3;
                        // The last format is chosen by its index, whatever the model's list
                        // length.
                        format.SelectedIndex = format.Items.Count - 1;
                        Click(Find<Button>(w, "btnSetting"));
                    },
                    () => shown = shown.Concat(new[] { type.Text, slew.Text }).ToArray());
                Assert.Equal(typeCount, types.Length);
                Assert.Equal("[30] 0 ~ 20 mA", types[0]);
                Assert.Equal(new[] { "[31] 4 ~ 20 mA", "8 mA/s", "[32] 0 ~ 10 V", "0.25 V/s" }, shown);
                // The configuration answer differs between the models only in its last two
                // characters.
                Assert.Equal(config, h.Sim.Answer("$012"));
            }
        }

        /// <summary>
        /// With the Modbus protocol, 7022 offers engineering units from B102 on, and 7024 has a
        /// host watchdog from A108 on.
        /// </summary>
        [Theory]
        [InlineData("7022", "B101", 1, true)]
        [InlineData("7022", "B102", 2, true)]
        [InlineData("7024", "A107", 1, false)]
        [InlineData("7024", "A108", 2, true)]
        public void FirmwareDecidesFormatsAndWatchdog(string id, string firmware, int formats, bool watchdog)
        {
            // No Run: the format list and the watchdog control are read right after Open, and the
            // window is then disposed.
            using (Harness h = new Harness(id, firmware, "protocol=1", "ff=02"))
            {
                UI_AO w = h.Open();
                string[] list = Items(Find<ComboBox>(w, "cboDataFormat").Items);
                // With one format, only 2's Complement HEX is offered; with two, Engineering Unit
                // follows it.
                Assert.Equal(new[] { "2's Complement HEX", "Engineering Unit" }.Take(formats), list);
                Assert.Equal(watchdog, All<WDTCtrl>(Find<TabPage>(w, "tbWDT")).Any());
                w.Dispose();
            }
        }

        /// <summary>
        /// With the Modbus protocol the list is [format 2, format 0]: FF format 0 shows index 1,
        /// and index 0 writes format 2.
        /// </summary>
        [Fact]
        public void ModbusFormatListMapsBothWays()
        {
            // The module starts with format 00, which must show as index 1 of the Modbus list.
            using (Harness h = new Harness("7022", "B202", "protocol=1", "ff=00"))
            {
                UI_AO w = h.Open();
                ComboBox format = Find<ComboBox>(w, "cboDataFormat");
                int shown = -1;
                h.Run(() =>
                {
                    shown = format.SelectedIndex;
                    format.SelectedIndex = 0;
                    Click(Find<Button>(w, "btnSetting"));
                });
                Assert.Equal(1, shown);
                // Choosing index 0 makes the stored configuration end in 02.
                Assert.Equal("!013F0602", h.Sim.Answer("$012"));
            }
        }

        /// <summary>
        /// Writing address 05 closes the window on its own; the empty second step only waits for
        /// that.
        /// </summary>
        [Fact]
        public void NewAddressClosesTheWindow()
        {
            using (Harness h = new Harness("7022", "B202"))
            {
                UI_AO w = h.Open();
                h.Run(
                    () =>
                    {
                        All<ConfigCtrl>(w).Single().Controls.OfType<TextBox>().Single().Text = "05";
                        Click(Find<Button>(w, "btnSetting"));
                    },
                    () => { });
                Assert.True(w.IsDisposed);
                // The module now answers at address 05 and no longer at 01.
                Assert.Equal("!053F0600", h.Sim.Answer("$052"));
            }
        }

        /// <summary>
        /// Baud index 4 is refused, so the window stays open, the baud box returns to 3, the format
        /// returns to 0, and the module's configuration is left as it was.
        /// </summary>
        [Fact]
        public void RefusedBaudRateKeepsTheWindowAndTellsOfInit()
        {
            using (Harness h = new Harness("7022", "B202"))
            {
                UI_AO w = h.Open();
                ComboBox baud = All<ConfigCtrl>(w).Single().Controls.OfType<ComboBox>().First();
                ComboBox format = Find<ComboBox>(w, "cboDataFormat");
                bool open = false;
                h.Run(
                    () =>
                    {
                        baud.SelectedIndex = 4;
                        format.SelectedIndex = 2;
                        Click(Find<Button>(w, "btnSetting"));
                    },
                    () => open = !w.IsDisposed);
                Assert.True(open);
                Assert.Equal(3, baud.SelectedIndex);
                Assert.Equal(0, format.SelectedIndex);
                Assert.Equal(new[] { "Set Module Configurations" }, h.Messages);
                Assert.Equal("!01300600", h.Sim.Answer("$012"));
            }
        }

        /// <summary>
        /// Three empty steps give the watchdog time to run out before the fourth reads Timeout; the
        /// Host WDT box must be recorded only once, although later passes still see the timeout.
        /// </summary>
        [Fact]
        public void WatchdogShowsStatusAndAlertsOnceOnTimeout()
        {
            using (Harness h = new Harness("7021", "A105", "wdt=03"))
            {
                UI_AO w = h.Open();
                string[] shown = null;
                h.Run(() => { }, () => { }, () => { }, () => shown = Values(All<WDTCtrl>(w).Single()));
                Assert.Equal(new[] { "Timeout", "Enabled", "0.3 s" }, shown);
                Assert.Equal(new[] { "Host WDT" }, h.Messages);
            }
        }

        [Fact]
        public void LostModuleClosesTheWindowWithTheMessage()
        {
            using (Harness h = new Harness("7021", "A105"))
            {
                UI_AO w = h.Open();
                // The simulator stops in the first step; the window must close itself with "Module
                // lost" while the remaining empty steps are waiting.
                h.Run(() => h.Sim.Stop(), () => { }, () => { }, () => { });
                Assert.True(w.IsDisposed);
                Assert.Equal(new[] { "Module lost" }, h.Messages);
            }
        }

        [Fact]
        public void ExitClosesTheWindowAndEndsTheRun()
        {
            using (Harness h = new Harness("7021", "A105"))
            {
                UI_AO w = h.Open();
                bool ranOn = false;
                // Exit disposes the window, and the stepper returns at once for a disposed window,
                // so the second step never runs.
                h.Run(() => Click(Find<Button>(w, "btnExit")), () => ranOn = true);
                Assert.True(w.IsDisposed);
                Assert.False(ranOn);
            }
        }
    }
}
