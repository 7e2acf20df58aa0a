/*
 * Drives the window of the "26" models against a ModuleSim and checks the AI and alarm pages. Each
 * test changes controls or the simulated inputs in a first Harness step. It reads what the window
 * shows in a later step, once a whole monitor pass has run, and asserts only after Run has
 * returned and the window is closed. The simulator is also queried directly, so a test checks what
 * reached the module and not only what the window shows.
 */
namespace LANNOTRA.Tests
{
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;
    using static Harness;

    /// <summary>
    /// The AI and alarm pages of the "26" models.
    /// </summary>
    public class AITests
    {
        [Fact]
        public void Window7026ShowsAIAlarmsAndFastMode()
        {
            // The option sets simulated AI channel 0 to 1.25, which the first shown value,
            // +01.250, bears out.
            using (Harness h = new Harness("7026", "A200", "ai=0:1.25"))
            {
                UI_AO w = h.Open();
                // Single throws unless the window holds exactly one AICtrl, so this also checks
                // that the window has one AI control.
                AICtrl ai = All<AICtrl>(w).Single();
                // Results are captured inside the steps, which run on the window's timer, and
                // asserted after Run so that a failing assert does not end the run early.
                string pages = null;
                bool fastModeInSlewSlot = false;
                string[] values = null;
                string alarms = null;
                string type = null;
                h.Run(
                    () =>
                    {
                        pages = string.Join(",", Pages(w));
                        ComboBox fastMode = Find<ComboBox>(w, "cboFastMode");
                        // Fast mode counts as sitting in the slew rate's slot only when it is
                        // visible and at the same location as the hidden slew rate box.
                        fastModeInSlewSlot = fastMode.Visible && fastMode.Location == Find<ComboBox>(w, "cboSlewRate").Location;
                        All<ComboBox>(ai).ElementAt(2).SelectedIndex = 4;
                        // Channel 1 is changed in the same step, so a whole pass later the
                        // read-back must show +07.500 in the second value.
                        h.Sim.Apply("ai=1:7.5");
                        fastMode.SelectedIndex = 1;
                        // Harness.Click raises OnClick directly, so the settings are written even
                        // though the Configuration page may not be the one shown.
                        Click(Find<Button>(w, "btnSetting"));
                    },
                    () =>
                    {
                        values = Values(ai);
                        type = All<ComboBox>(ai).ElementAt(2).Text;
                        // Takes the first two AI alarm values followed by every DO alarm value,
                        // which gives the four entries compared below.
                        alarms = string.Join(",", Values(All<aiAlarmCtrl>(w).Single()).Take(2).Concat(Values(All<DOAlarmCtrl>(w).Single())));
                    });
                Assert.Equal("Configuration,AO,AI,DI,Host WDT,About", pages);
                Assert.True(fastModeInSlewSlot);
                Assert.Equal(new[] { "+01.250", "+07.500", "+00.000", "+00.000", "+00.000", "+00.000" }, values);
                Assert.Equal("Normal,Alarm,OFF,ON", alarms);
                Assert.Equal("[0B] -500 ~ +500 mV", type);
                // The simulator answers these commands itself, apart from the window, so they show
                // what the window wrote.
                Assert.Equal("!01C2R0B", h.Sim.Answer("$018C2"));
                Assert.Equal("!01000620", h.Sim.Answer("$012"));
            }
        }

        /// <summary>
        /// A new type code on the AI page has the limits read again in its unit; the alarm states
        /// and the DO outputs follow the AI values.
        /// </summary>
        [Fact]
        public void Window87026PShowsLimitsInUnitsAndAlarmStatus()
        {
            // No options are given, so the alarm state comes only from the -6 applied in the first
            // step.
            using (Harness h = new Harness("87026P", "A200"))
            {
                UI_AO w = h.Open();
                string pages = null;
                string[] limits = null;
                string[] status = null;
                h.Run(
                    () =>
                    {
                        pages = string.Join(",", Pages(w));
                        // This is the second combo box of the AI control, and the limits come back
                        // in a mix of V and mA.
                        All<ComboBox>(All<AICtrl>(w).Single()).ElementAt(1).SelectedIndex = 0;
                        h.Sim.Apply("ai=0:-6");
                    },
                    () =>
                    {
                        limits = Values(All<MultiAIAlarmCtrl>(w).Single());
                        status = Values(All<MultiDOAlarmCtrl>(w).Single());
                    });
                Assert.Equal("Configuration,AO,AI,AI Alarm,DO/Alarm Status,DI,Host WDT,About", pages);
                Assert.Equal(new[] { "+05.000 V", "+05.000 mA", "+05.000 V" }, limits.Take(3));
                // Entries 6 and 7 of the limits are the low values, with the same units as the
                // first two high values.
                Assert.Equal(new[] { "-05.000 V", "-05.000 mA" }, limits.Skip(6).Take(2));
                // With channel 0 at -6, only the first alarm state reads Alarm and only the first
                // DO output reads ON; the last four entries are shown empty.
                Assert.Equal(new[] { "Alarm", "Normal", "Normal", "Normal", "Normal", "Normal", "ON", "OFF", "", "", "", "" }, status);
            }
        }
    }
}
