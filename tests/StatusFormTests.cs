/*
 * Tests PreCacheTiles' progress window and finish window in two ways. Some tests start the program
 * as its own process with --showgui and work it through window titles and buttons. Others build a
 * StatusForm in the test process and reach its private handlers and controls by reflection. The
 * Answering helper runs a Windows Forms timer that handles whatever window pops up while the test
 * waits in a message loop. DetachClosing strips a form's FormClosing handlers so that closing it
 * does not end the test process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.MapGuide.Studio.PreCacheTiles;
using Autodesk.MapGuide.Studio.Site;
using Xunit;

namespace Tests
{
    /// <summary>
    /// PreCacheTiles with --showgui: StatusForm and FinishRenderForm as CacheTilesController opens
    /// them, and the program itself as a process where Environment.Exit is in the way.
    /// </summary>
    public class StatusFormTests
    {
        /// <summary>
        /// Every reflection lookup below targets private instance members with these flags.
        /// </summary>
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// GetMethod returns null for an unknown name, so a renamed handler fails here with a
        /// NullReferenceException. An overloaded name throws an AmbiguousMatchException.
        /// </summary>
        static object Call(object target, string method, params object[] arguments)
        {
            return target.GetType().GetMethod(method, Private).Invoke(target, arguments);
        }

        /// <summary>
        /// Reads a private control field by its name and returns the text that control shows.
        /// </summary>
        static string Label(Form form, string name)
        {
            return ((Control)form.GetType().GetField(name, Private).GetValue(form)).Text;
        }


        /// <summary>
        /// Calls answer on each visible form other than except, every tenth of a second, while
        /// action runs.
        /// </summary>
        static void Answering(Form except, Action<Form> answer, Action action)
        {
            // This Windows Forms timer ticks only while the calling thread pumps messages. The
            // action must therefore sit in a modal loop or in DoEvents for answer to run.
            Timer driver = new Timer { Interval = 100 };
            driver.Tick += delegate
            {
                // ToList takes a snapshot because answer may close forms, which changes OpenForms
                // while it is being enumerated.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != except).ToList())
                    answer(form);
            };
            driver.Start();
            // The finally block stops the timer even when the action throws, so it cannot keep
            // answering in later tests.
            try
            {
                action();
            }
            finally
            {
                driver.Stop();
                // Lets the closed forms' windows go, so no later test finds one still shown.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Lets the form close without ending the test process.
        /// </summary>
        static void DetachClosing(Form form)
        {
            // Form keeps its FormClosing handlers in Component.Events under this private static
            // key. Clearing that entry drops every handler, including the ones the form attached
            // to itself.
            object key = typeof(Form).GetField("FormClosingEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", Private).GetValue(form, null);
            events[key] = null;
        }

        /// <summary>
        /// This test runs in a separate process, since ending the program there takes the whole
        /// process down.
        /// </summary>
        [Fact]
        public void ShowGuiRunsToTheFinishWindowAndClosingItEndsTheProgram()
        {
            using (SampleSite site = new SampleSite())
            using (Process process = SampleSite.Start(site.Options("--basegroups=Base$scaleindex=0,1", "--showgui")))
            {
                // Only StatusForm opens the finish window, once the map is rendered.
                SampleSite.WaitForWindow("Pre-caching Finished");
                // Scale 0 holds 18 tiles, matching the 1/18 counter in the next test, so the other
                // 6 come from scale 1.
                Assert.Equal(18 + 6, site.Tiles("Base").Length);

                SampleSite.Click("^Close$");
                // WaitForExit returns false after 30 seconds, which fails the test instead of
                // leaving it hanging.
                Assert.True(process.WaitForExit(30000));
            }
        }

        [Fact]
        public void StatusFormShowsTheMapAndMovesItsCounters()
        {
            // The form is never shown here. Its event handlers are called directly, so no
            // rendering runs.
            using (SampleSite site = new SampleSite())
            using (StatusForm form = new StatusForm(site.Open("--basegroups=Base$scaleindex=0")))
            {
                Assert.Equal("Town", Label(form, "lbl_MapName"));
                Assert.Equal("Library://Samples/Maps/", Label(form, "lbl_PathInfo"));
                Assert.Equal("BaseLayer Groups: 1", Label(form, "lbl_BaseLayerGroupInfo"));

                bool cancel = false;
                Exception failure = new Exception();
                // The same argument array is passed to three handlers in turn.
                object[] tile = { CallbackStates.StartRenderTile, null, "Base", 0, 0, 0, cancel };
                Call(form, "ts_BeginRenderingMap", tile);
                Call(form, "ts_BeginRenderingTile", tile);
                Call(form, "ts_FailedRenderingTile", CallbackStates.FailedRenderingTile, null, "Base", 0, 0, 1, failure);
                Call(form, "ts_FinishRenderingTile", tile);

                // One begun tile plus one finished tile out of the 18 at scale 0 gives 1/18.
                Assert.Equal("    Rendering the  <1/18>  tile", Label(form, "lbl_TileCounter"));
                // This fits a bar running to 10000, as the next test shows: 10000 × 1/18 = 555.6,
                // cut to 555.
                Assert.Equal(555, ((ProgressBar)form.GetType().GetField("progressBar_TileCount", Private).GetValue(form)).Value);
                // Only seconds have passed, so the estimate stays under ten seconds in h:mm:ss
                // form.
                Assert.Matches(@"^0:00:0\d$", Label(form, "lbl_EstimationTimeInfo"));
                Assert.Equal("Error Tile Counter:  1", Label(form, "lbl_FailCount"));
            }
        }

        [Fact]
        public void ProgressBarIsClampedAndANegativeEstimateIsInsufficientTime()
        {
            using (SampleSite site = new SampleSite())
            using (StatusForm form = new StatusForm(site.Open("--basegroups=Base$scaleindex=0")))
            {
                // A count of 40 tiles against 18 would put the bar at 22222, past its top.
                form.GetType().GetField("_cachedTileCount", Private).SetValue(form, 40L);
                // The -5 second estimate goes down the negative-time branch.
                Call(form, "DisplayProgress", null, "Base", 0, 0, 0, TimeSpan.FromSeconds(-5), false);

                // The bar is held at its maximum instead of throwing for an out-of-range Value.
                Assert.Equal(10000, ((ProgressBar)form.GetType().GetField("progressBar_TileCount", Private).GetValue(form)).Value);
                Assert.Equal("Insufficient time passed for estimation", Label(form, "lbl_EstimationTimeInfo"));
            }
        }

        [Fact]
        public void FailedTilesAreRetriedOnceThenTheFinishWindowShowsTheSummary()
        {
            using (SampleSite site = new SampleSite())
            {
                // The Parcels definition is kept in memory so the handler below can restore it.
                // Deleting it, and the Roads definition too, makes every tile of both groups fail
                // on the first pass.
                string parcels = Path.Combine(site.Folder, "Library/Samples/Layers/Parcels.LayerDefinition");
                string definition = File.ReadAllText(parcels);
                File.Delete(parcels);
                File.Delete(Path.Combine(site.Folder, "Library/Samples/Layers/Roads.LayerDefinition"));
                // The form is not wrapped in using because it is disposed only after the finish
                // window has been read.
                StatusForm form = new StatusForm(site.Open("--basegroups=Base$scaleindex=0", "--basegroups=Roads$scaleindex=2"));
                // The form's own settings object is taken so the test sees the same
                // FailedRenderingTile events the form does.
                CacheTileSettings settings = (CacheTileSettings)form.GetType().GetField("_tileSetting", Private).GetValue(form);
                int failures = 0;
                settings.FailedRenderingTile += delegate
                {
                    // The last failure of the first pass puts the Base layer back, so the retry
                    // renders the Base tiles and fails the Roads tiles again.
                    if (++failures == 20)
                        File.WriteAllText(parcels, definition);
                };
                Dictionary<string, string> summary = null;
                string title = null;
                Form finish = null;

                Answering(form, delegate(Form shown)
                {
                    // The summary == null check makes sure only the first finish window is read
                    // and closed.
                    if (shown is FinishRenderForm && summary == null)
                    {
                        // The status form's title is read at this moment to show which phase ended
                        // the run.
                        title = form.Text;
                        summary = new[] { "lbl_FinishTime", "lbl_BaseLayerGroupInfo", "lbl_MapName", "lbl_PathInfo", "lbl_FailCount" }
                            .ToDictionary(name => name, name => Label(shown, name));
                        // Both forms lose their closing handlers, so closing the finish window now
                        // and disposing both forms later cannot end the process.
                        DetachClosing(form);
                        DetachClosing(shown);
                        shown.Close();
                        finish = shown;
                    }
                }, delegate
                {
                    // Show starts the run without blocking. DoEvents keeps pumping so the timer
                    // can tick and rendering can go on until the finish window is read.
                    form.Show();
                    while (summary == null)
                        Application.DoEvents();
                });
                form.Dispose();
                finish.Dispose();

                // The leading space is part of the title the form sets for the retry pass.
                Assert.Equal(" Retry", title);
                Assert.StartsWith("Rendering finished on ", summary["lbl_FinishTime"]);
                Assert.Equal("BaseLayer Groups: 2", summary["lbl_BaseLayerGroupInfo"]);
                Assert.Equal("Town", summary["lbl_MapName"]);
                Assert.Equal("Library://Samples/Maps/", summary["lbl_PathInfo"]);
                // Two tiles still failed out of the 20 that failed on the first pass.
                Assert.Equal("Error Tile Counter:  2/20", summary["lbl_FailCount"]);
                Assert.Equal(18, site.Tiles("Base").Length);
                Assert.Equal(20, failures);
                // The retry pass empties the queue, even for tiles that failed again.
                Assert.Empty(settings.Map.FailedTilesQueue);
            }
        }

        [Fact]
        public void CancelAndCloseAskFirstAndNoLetsTheRunGoOn()
        {
            using (SampleSite site = new SampleSite())
            using (StatusForm form = new StatusForm(site.Open("--basegroups=Base$scaleindex=0")))
            {
                List<string> asked = new List<string>();
                // Cancel starts out false, so only the form's own handler can set it.
                FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                Answering(form, delegate(Form shown)
                {
                    asked.Add(shown.Text);
                    // Setting DialogResult closes a dialog shown modally. No is the answer under
                    // test.
                    shown.DialogResult = DialogResult.No;
                }, delegate
                {
                    Call(form, "btn_Cancel_Click", form, EventArgs.Empty);
                    Call(form, "StatusForm_FormClosing", form, closing);
                });

                // Each of the two calls raised exactly one Warning prompt.
                Assert.Equal(new[] { "Warning", "Warning" }, asked);
                Assert.True(closing.Cancel);
                // After No, the cancel flag stays unset and rendering goes on.
                Assert.False((bool)form.GetType().GetField("_cancel", Private).GetValue(form));
            }
        }

        [Fact]
        public void CancelYesEndsTheProgram()
        {
            using (SampleSite site = new SampleSite(1))
            using (Process process = SampleSite.Start(site.Options("--basegroups=Base$scaleindex=0", "--showgui")))
            {
                try
                {
                    SampleSite.WaitForWindow("Pre-caching Tiles");
                    // Cancel on the progress window raises the Warning prompt, and Yes there
                    // should end the program.
                    SampleSite.Click("^Cancel$");
                    SampleSite.WaitForWindow("^Warning$");
                    SampleSite.Click("^Yes$");
                    Assert.True(process.WaitForExit(30000));
                }
                finally
                {
                    // A failed assertion can leave the program running, so it is killed before the
                    // site is disposed.
                    if (!process.HasExited)
                        process.Kill();
                }
            }
        }
    }
}
