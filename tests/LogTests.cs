/*
 * Runs the window on a simulated 7022 with firmware B202 and follows where the exchanges with the
 * module end up. The destinations are the event list, the status bar, the log file saved from the
 * list, the command table written on closing, and the language files that hold the window's texts.
 * Words passed to Open after the address, such as debug, log and lang, switch these on. Files are
 * read from Document.logPath or the application's base directory only after the window has been
 * closed or disposed.
 */
namespace LANNOTRA.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;
    using static Harness;

    /// <summary>
    /// The event log, the command table and the window's texts per language.
    /// </summary>
    public class LogTests
    {
        /// <summary>
        /// Checking ckLogOption in one step and clearing it in the next leaves one whole monitor
        /// pass in the list; that list is then saved to 7022.log and cleared.
        /// </summary>
        [Fact]
        public void EventLogListsSavesAndClears()
        {
            using (Harness h = new Harness("7022", "B202"))
            {
                UI_AO w = h.Open("debug");
                ListBox list = Find<ListBox>(w, "lstEvent");
                CheckBox logAll = Find<CheckBox>(w, "ckLogOption");
                string pages = null;
                string[] listed = null;
                string status = null;
                int cleared = -1;
                string log = Path.Combine(Document.logPath, "7022.log");
                // Deleting the log first makes the file read at the end hold only what this run
                // saved.
                File.Delete(log);
                h.Run(
                    () =>
                    {
                        pages = string.Join(",", Pages(w));
                        logAll.Checked = true;
                    },
                    () =>
                    {
                        logAll.Checked = false;
                        listed = Items(list.Items);
                        status = Find<StatusBar>(w, "statusBar").Text;
                        Click(Find<Button>(w, "btnSaveEvent"));
                        Click(Find<Button>(w, "btnClear"));
                        cleared = list.Items.Count;
                    });
                Assert.Equal("Configuration,AO,Host WDT,Event Log,About", pages);
                // The read of channel 0 ($0160) and its answer must be among the logged exchanges.
                Assert.Contains("$0160==>!01+00.000", listed);
                Assert.Equal(listed.Last(), status);
                Assert.Equal(0, cleared);
                // Every saved line carries 20 characters before the text of its list entry, so
                // Substring(20) strips them and the lines must match the list in order.
                Assert.Equal(listed, File.ReadAllLines(log).Select(l => l.Substring(20)));
            }
        }

        /// <summary>
        /// A refused command and the read-back after it reach the status bar only, the refusal
        /// the list; unchecked, the exchanges reach the status bar only.
        /// </summary>
        [Fact]
        public void EventLevelsReachListOrStatusBar()
        {
            using (Harness h = new Harness("7022", "B202"))
            {
                UI_AO w = h.Open("debug");
                string[] listed = null;
                string status = null;
                h.Run(() =>
                {
                    // Index 4 of the configuration control's first combo box is a setting the
                    // simulator refuses with ?01, as the listed event shows.
                    All<ConfigCtrl>(w).Single().Controls.OfType<ComboBox>().First().SelectedIndex = 4;
                    Click(Find<Button>(w, "btnSetting"));
                    // The list and the status bar are read in the same step as the click, before
                    // another pass can add to them.
                    listed = Items(Find<ListBox>(w, "lstEvent").Items);
                    status = Find<StatusBar>(w, "statusBar").Text;
                });
                // Although the refusal is the last event, the status bar ends on the $012
                // read-back that follows it.
                Assert.Equal("$012==>!01300600", status);
                Assert.Equal(new[] { "Set Module Configurations==>%01013F0700 refused: ?01" }, listed);
            }
        }

        /// <summary>
        /// Does nothing but let one pass run; closing the window must then write 7022_B202.csv,
        /// named by module and firmware, with a header and one row per exchange, and add 7022 to
        /// ModTable.listFile.
        /// </summary>
        [Fact]
        public void ClosingWritesTheCommandTable()
        {
            using (Harness h = new Harness("7022", "B202"))
            {
                UI_AO w = h.Open("log");
                // An empty step still waits for a whole pass, so the table includes the monitor's
                // reads, such as $0161.
                h.Run(() => { });
                string[] table = File.ReadAllLines(Path.Combine(Document.logPath, "7022_B202.csv"));
                Assert.Equal("Module,Command,Answer", table[0]);
                Assert.Contains("7022,$01M,!017022", table);
                Assert.Contains("7022,$012,!01300600", table);
                Assert.Contains("7022,$0161,!01+00.000", table);
                Assert.Contains("7022", File.ReadAllLines(Path.Combine(Document.logPath, ModTable.listFile)));
            }
        }

        /// <summary>
        /// The first opening writes the English texts; a language file with other texts, named
        /// by lang, is applied.
        /// </summary>
        [Fact]
        public void TextsAreSavedInEnglishAndLoadedInTheChosenLanguage()
        {
            string english = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "7021_English.lng");
            // Deleting the English file makes the first opening write it anew.
            File.Delete(english);
            // Only three keys are translated; lbSlewRate has no entry, so it must keep its English
            // text.
            File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "7021_Deutsch.lng"),
                new[] { "tbConfiguration=Konfiguration", "btnExit=Beenden", "lbDataFormat=Analogformat" });
            using (Harness h = new Harness("7021", "A105"))
            {
                UI_AO w = h.Open();
                // The window is disposed without Run: opening it alone writes the English file
                // that is read further down.
                w.Dispose();
                UI_AO translated = h.Open("lang", "Deutsch");
                string texts = string.Join(",", Pages(translated)[0], Find<Button>(translated, "btnExit").Text,
                    Find<Label>(translated, "lbDataFormat").Text, Find<Label>(translated, "lbSlewRate").Text);
                translated.Dispose();
                string[] saved = File.ReadAllLines(english);
                Assert.Contains("tbConfiguration=Configuration", saved);
                Assert.Contains("btnExit=Exit", saved);
                Assert.Contains("lbSlewRate=Slew Rate", saved);
                // The first three texts come from the Deutsch file, while Slew Rate, absent from
                // that file, stays in English.
                Assert.Equal("Konfiguration,Beenden,Analogformat,Slew Rate", texts);
            }
        }
    }
}
