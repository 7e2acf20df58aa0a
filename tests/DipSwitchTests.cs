/*
 * Reads the simulated DIP switches through the window. Each test starts ModuleSim with a switch
 * setting and takes a first reading. It then changes the switches with Sim.Apply and reads again a
 * full monitor pass later, so any difference comes from the new switches alone. Two helpers join
 * everything a test compares into one string, so a whole screen state is asserted at once.
 */
namespace LANNOTRA.Tests
{
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;
    using static Harness;

    /// <summary>
    /// The DIP switches of LC221 and the Z models, read as ModuleSim changes them.
    /// </summary>
    public class DipSwitchTests
    {
        /// <summary>
        /// Only the switches change between the two readings, from 6 to B, so every difference in
        /// the four captions and the data format comes from the window's switch reading.
        /// </summary>
        [Fact]
        public void LC221CaptionsAndFormatFollowTheSwitches()
        {
            using (Harness h = new Harness("LC221", "A200", "sw=6"))
            {
                UI_AO w = h.Open();
                // The format box is found once, before Run, and the same control is read in both
                // steps.
                ComboBox format = Find<ComboBox>(w, "cboDataFormat");
                string before = null;
                string after = null;
                h.Run(
                    () =>
                    {
                        before = Shown(w, format);
                        h.Sim.Apply("sw=B");
                    },
                    () => after = Shown(w, format));
                Assert.Equal("DCON,Software Configure,AA =64 + Rotoary,INIT False,Engineering Unit", before);
                Assert.Equal("Modbus RTU,Software Configure,AA = 64 + Rotoary + 16,INIT True(AA=0),2's Complement HEX", after);
            }
        }

        /// <summary>
        /// Joins the captions of labels lbBit0 to lbBit3, in bit order, followed by the data format
        /// text.
        /// </summary>
        private static string Shown(UI_AO w, ComboBox format)
        {
            return string.Join(",", new[] { "lbBit0", "lbBit1", "lbBit2", "lbBit3" }.Select(n => Find<Label>(w, n).Text)) + "," + format.Text;
        }

        /// <summary>
        /// The switches select hardware configuration, hex and type code typeBits: the format
        /// and the channels' types are locked to them and the configuration is not written;
        /// switching to software configuration frees them.
        /// </summary>
        [Theory]
        [InlineData("Z2024", "2", "[02] 0 ~ 10 V", "protocol=0")]
        [InlineData("Z2024", "2", "[02] 0 ~ 10 V", "protocol=1")]
        [InlineData("Z2026", "D", "[0D] -20 ~ +20 mA", "protocol=0")]
        public void HardwareConfigurationLocksFormatAndTypes(string id, string typeBits, string type, string protocol)
        {
            // The switch option is the type bits followed by 83; the first step changes it to the
            // same type bits followed by C3.
            using (Harness h = new Harness(id, "A200", "sw=" + typeBits + "83", protocol))
            {
                UI_AO w = h.Open();
                ComboBox format = Find<ComboBox>(w, "cboDataFormat");
                // For Z2024 any TypeCodeCtrl qualifies, so the window must hold exactly one; for
                // the other models only the AI control is taken.
                TypeCodeCtrl channels = All<TypeCodeCtrl>(w).Single(c => c is AICtrl || id == "Z2024");
                string hardware = null;
                string software = null;
                h.Run(
                    () =>
                    {
                        hardware = Locks(format, channels);
                        // The click comes while the switches still lock the settings, so the
                        // simulator must keep answering $012 as it did before.
                        Click(Find<Button>(w, "btnSetting"));
                        h.Sim.Apply("sw=" + typeBits + "C3");
                    },
                    () => software = Locks(format, channels));
                Assert.Equal("2's Complement HEX False," + type + " False", hardware);
                // Once freed, the format returns to Engineering Unit and is enabled, and the first
                // type box starts with [00] on Z2024 and [08] on Z2026.
                Assert.StartsWith("Engineering Unit True,[" + (id == "Z2024" ? "00" : "08") + "]", software);
                Assert.EndsWith("True", software);
                // The harness closes every message box and records its caption; exactly one box,
                // for the write attempt, appears in the whole run.
                Assert.Equal(new[] { "Set Module Configurations" }, h.Messages);
                Assert.Equal("!01300600", h.Sim.Answer("$012"));
            }
        }

        /// <summary>
        /// Returns "format enabled,type enabled", where type is the first combo box inside the
        /// channel control.
        /// </summary>
        private static string Locks(ComboBox format, TypeCodeCtrl channels)
        {
            ComboBox first = All<ComboBox>(channels).First();
            return format.Text + " " + format.Enabled + "," + first.Text + " " + first.Enabled;
        }
    }
}
