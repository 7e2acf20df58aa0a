[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOTRA.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// A ModuleSim on a free loopback port and the window that the start opens on it. Run shows
    /// the window, so that its first activation runs RunMonitor, and performs one step per timer
    /// tick, a step at a time (Mono does not raise a timer again while its handler runs); message boxes are closed and their captions kept in Messages.
    /// A window that talks to the module takes each step only once a whole pass has run since
    /// the last: the pass's first command has come round again. An offline window, whose passes
    /// send nothing, takes it once the tick comes from its monitor loop, after its first pass.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public ModuleSim Sim;
        public UI_AO Window;
        public List<string> Messages = new List<string>();

        public Harness(string id, string firmware, params string[] options)
        {
            Sim = new ModuleSim(0, id, firmware, options);
            Sim.Start();
        }

        public UI_AO Open(params string[] words)
        {
            Window = Program.CreateWindow(new[] { "127.0.0.1:" + Sim.Port, "01" }.Concat(words).ToArray());
            return Window;
        }

        /// <summary>
        /// Runs the window until it closes; after the last step the harness closes it.
        /// </summary>
        public void Run(params Action[] steps)
        {
            int next = 0;
            int ticks = 0;
            Exception failure = null;
            string first = null;
            int seen = 0;
            EventCenter.ConfigEventHandler pass = (grade, title, message) =>
            {
                first = first ?? title;
                seen += title == first ? 1 : 0;
            };
            EventCenter.doConfigEvent += pass;
            Timer closer = new Timer();
            closer.Interval = 100;
            closer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != Window).ToArray())
                {
                    Messages.Add(box.Text);
                    box.Close();
                }
            };
            Timer stepper = new Timer();
            stepper.Interval = 300;
            stepper.Tick += delegate
            {
                if (Window.IsDisposed)
                {
                    return;
                }
                try
                {
                    if (next == steps.Length || ++ticks >= 100)
                    {
                        Window.Close();
                    }
                    else if (seen >= 2 || (Window.Text.EndsWith("[Offline Configuration]")
                        && new System.Diagnostics.StackTrace().ToString().Contains("RunMonitor")))
                    {
                        steps[next++]();
                        seen = 0;
                    }
                }
                catch (Exception exc)
                {
                    failure = exc;
                    Window.Close();
                }
            };
            closer.Start();
            stepper.Start();
            Program.Run(Window);
            EventCenter.doConfigEvent -= pass;
            closer.Dispose();
            stepper.Dispose();
            if (failure != null)
            {
                throw new Exception("Step " + next + " failed", failure);
            }
        }

        public void Dispose()
        {
            Sim.Stop();
        }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T inner in All<T>(child))
                {
                    yield return inner;
                }
            }
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return All<T>(root).Single(c => c.Name == name);
        }

        public static string[] Pages(UI_AO window)
        {
            return Find<TabControl>(window, "tabAO").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
        }

        public static string[] Items(System.Collections.IList items)
        {
            return items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        /// <summary>
        /// Clicks button as the user does, on whatever page it is.
        /// </summary>
        public static void Click(Button button)
        {
            typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// The texts of the bordered labels, the values a control shows.
        /// </summary>
        public static string[] Values(Control control)
        {
            return All<Label>(control).Where(l => l.BorderStyle == BorderStyle.FixedSingle).Select(l => l.Text).ToArray();
        }
    }
}
