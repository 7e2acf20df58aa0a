namespace LANNOTRA.Tests
{
    using System.Linq;
    using Xunit;
    using static Harness;

    /// <summary>
    /// The DO and DI pages of the models with digital channels.
    /// </summary>
    public class DIDOTests
    {
        /// <summary>
        /// ModuleSim's DO bits are 05h; DI bit ch goes on, off, on and off: the DI page shows it in
        /// the model's states, latches both edges and counts the two rising ones.
        /// </summary>
        [Theory]
        [InlineData("tDA1P1R1", "protocol=0", 0, "Configuration,AO,DO,DI,Host WDT,About", "ON", "Active,Inactive")]
        [InlineData("LC221", "protocol=1", 0, "Configuration,AO,DO,DI,Host WDT,About", "ON", "Active,Inactive")]
        [InlineData("7024R", "protocol=0", 4, "Configuration,AO,DI,Host WDT,About", null, "ON,OFF")]
        [InlineData("7024U", "protocol=0", 2, "Configuration,AO,DO,DI,Host WDT,About", "ON,OFF,ON,OFF", "Active,Inactive")]
        public void DOAndDIPagesFollowTheModule(string id, string protocol, int ch, string pages, string outputs, string states)
        {
            using (Harness h = new Harness(id, "A200", protocol, "do=05"))
            {
                UI_AO w = h.Open();
                string shown = null;
                string shownOutputs = null;
                string on = null;
                string off = null;
                string bit = "di=" + (1 << ch).ToString("X2");
                h.Run(
                    () =>
                    {
                        shown = string.Join(",", Pages(w));
                        shownOutputs = All<DOCtrl>(w).Select(c => string.Join(",", Values(c))).SingleOrDefault();
                        h.Sim.Apply(bit);
                    },
                    () =>
                    {
                        on = DIValues(w, ch);
                        h.Sim.Apply("di=00");
                    },
                    () => h.Sim.Apply(bit),
                    () => h.Sim.Apply("di=00"),
                    () => off = DIValues(w, ch));
                Assert.Equal(pages, shown);
                Assert.Equal(outputs, shownOutputs);
                Assert.Equal(states.Split(',')[0] + ",Latched,-,1", on);
                Assert.Equal(states.Split(',')[1] + ",Latched,Latched,2", off);
            }
        }

        /// <summary>
        /// DI ch as shown: state, high latch, low latch and counter.
        /// </summary>
        private static string DIValues(UI_AO w, int ch)
        {
            string[] latches = Values(All<DILatchCtrl>(w).Single());
            return string.Join(",", Values(All<DICtrl>(w).Single())[ch], latches[ch],
                latches[latches.Length / 2 + ch], Values(All<DICntCtrl>(w).Single())[ch]);
        }
    }
}
