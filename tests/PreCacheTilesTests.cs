/*
 * Drives the PreCacheTiles tool over a copied sample site, both as a separate console process and
 * in process through its configuration, map and settings classes. Console tests pass options
 * through SampleSite.Run, which sends Enter for the final prompt and returns standard output. They
 * then count the PNG tiles left under the site's TileCache folder. In-process tests build a
 * CacheTileSettings from the same options with SampleSite.Open and hook its tile and scale events
 * to observe failures, threads and cancelling. The sign-in test calls a private static method by
 * reflection and answers its dialogs from a Windows Forms timer, which can only tick while those
 * dialogs pump messages on the test thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.MapGuide.Studio.PreCacheTiles;
using Autodesk.MapGuide.Studio.Site;
using Autodesk.MapGuide.Studio.Site.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// PreCacheTiles on the console, run as a process as a user runs it, and the rules its run
    /// rests on.
    /// </summary>
    public class PreCacheTilesTests
    {
        [Fact]
        public void ConsoleRunRendersEveryTileOfTheChosenGroupsAndScales()
        {
            using (SampleSite site = new SampleSite())
            {
                string output = site.Run("--basegroups=Base$scaleindex=0,1", "--basegroups=Roads$scaleindex=2");

                // With the default 300-pixel tile, Base at scale indexes 0 and 1 yields 18 and 6
                // tiles, and Roads at index 2 yields 2. The total 18 + 6 + 2 = 26 matches the
                // summary line.
                Assert.Equal(18 + 6, site.Tiles("Base").Length);
                Assert.Equal(2, site.Tiles("Roads").Length);
                Assert.Contains("Begin rendering map Library://Samples/Maps/Town", output);
                Assert.Contains("Begin rendering base layer group Roads (2 of 2)", output);
                Assert.Contains("Begin rendering scale 1:50000 (2 of 2)", output);
                Assert.Contains("Finished rendering scale 1:200000", output);
                Assert.Contains("Finished rendering base layer group Base", output);
                Assert.Contains("Finished rendering map Library://Samples/Maps/Town", output);
                Assert.Contains("Pre-caching finished: 26 tiles in all, 0 errors.", output);
                // The prompt is the last thing printed; the Enter that Run already wrote to
                // standard input lets the process exit.
                Assert.EndsWith("Press Enter to exit." + Environment.NewLine, output);
            }
        }

        [Fact]
        public void ThreadsAndRandomOrderRenderTheSameTilesAndPrintProgress()
        {
            // A 30-pixel tile multiplies the tile count so several threads have work: 1653 + 435 =
            // 2088 tiles for scales 0 and 1.
            using (SampleSite site = new SampleSite(30))
            {
                site.Run("--basegroups=Base$scaleindex=0,1");
                string[] inOrder = site.Tiles();
                // The cache is cleared so that the second run, with four threads and shuffled
                // order, must rebuild the same set. SampleSite.Tiles sorts the paths, so render
                // order does not affect the comparison.
                Directory.Delete(Path.Combine(site.Folder, "TileCache"), true);

                string output = site.Run("--basegroups=Base$scaleindex=0,1", "--threadcount=4", "--randomrize");

                Assert.Equal(1653 + 435, inOrder.Length);
                Assert.Equal(inOrder, site.Tiles());
                // Threaded runs print a running count against the 2088 total and a per-tile line
                // with its row.
                Assert.Contains("Rendered 501 of 2088 tiles", output);
                Assert.Contains("Tile:\t\t\trow ", output);
            }
        }

        [Fact]
        public void ExtentRendersOnlyTheTilesOverIt()
        {
            using (SampleSite site = new SampleSite())
            {
                // The extent is min X, min Y, max X, max Y. At scale 0 it covers rows 1 to 2 and
                // columns 2 to 4, with tiles named row_column, so 2 × 3 = 6 tiles.
                string output = site.Run("--basegroups=Base$scaleindex=0", "--extent=-87.7,43.72,-87.65,43.75");

                string[] expected = { "1_2", "1_3", "1_4", "2_2", "2_3", "2_4" };
                Assert.Equal(expected.Select(t => "/Base/0/" + t + ".png"), site.Tiles());
                Assert.Contains("6 tiles in all, 0 errors", output);
            }
        }

        [Fact]
        public void RefusedTilesAreCountedAndTheRunGoesOn()
        {
            using (SampleSite site = new SampleSite())
            {
                // Deleting a layer definition that Base uses makes every Base tile fail. The run
                // still goes on to Roads, so 18 Base errors plus 2 Roads tiles give 20 in all.
                File.Delete(Path.Combine(site.Folder, "Library/Samples/Layers/Parcels.LayerDefinition"));

                string output = site.Run("--basegroups=Base$scaleindex=0", "--basegroups=Roads$scaleindex=2");

                Assert.Empty(site.Tiles("Base"));
                Assert.Equal(2, site.Tiles("Roads").Length);
                Assert.Contains("Pre-caching finished: 20 tiles in all, 18 errors.", output);
            }
        }

        [Fact]
        public void FailedSignInReopensTheDialogAndCancelGivesNoConnection()
        {
            using (SampleSite site = new SampleSite())
            {
                // An empty password makes the connection method ask through its dialog; the
                // private GetSiteConnection is reached by reflection and invoked directly.
                BatchConfig config = CommandLineHelper.GenerateConfig(site.Options("--basegroups=Base$scaleindex=0").ToList());
                config.Password = "";
                MethodInfo getSiteConnection = typeof(CacheTilesController).GetMethod("GetSiteConnection", BindingFlags.NonPublic | BindingFlags.Static);
                List<string> seen = new List<string>();
                HashSet<Form> dialogs = new HashSet<Form>();
                string[] passwords = { "wrong", "admin" };
                // A Forms timer ticks on the UI thread, so every 100 ms, while a dialog's message
                // loop runs, it answers whatever is shown.
                System.Windows.Forms.Timer driver = new System.Windows.Forms.Timer { Interval = 100 };
                driver.Tick += delegate
                {
                    // Copies the open forms to a list first, because closing one changes
                    // Application.OpenForms during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        AuthenticationForm dialog = form as AuthenticationForm;
                        if (dialog != null && dialog.Visible)
                        {
                            dialogs.Add(dialog);
                            seen.Add(dialog.SiteName + "|" + dialog.UserName);
                            // seen.Count is 1 at the first dialog, which gets "wrong"; the dialog
                            // after the error message comes when seen.Count is 3, and Math.Min
                            // caps the index at 1, giving "admin".
                            dialog.Password = passwords[Math.Min(seen.Count - 1, 1)];
                            dialog.DialogResult = DialogResult.OK;
                        }
                        else if (dialog == null && form.Visible)
                        {
                            seen.Add("message: " + form.Text);
                            form.Close();
                        }
                    }
                };
                driver.Start();
                SiteConnection connection = (SiteConnection)getSiteConnection.Invoke(null, new object[] { config });
                driver.Stop();

                Assert.NotNull(connection);
                // Expected sequence: the dialog prefilled with the site folder and user, the
                // connection error after the wrong password, then the dialog again, which
                // succeeds.
                Assert.Equal(new[] { site.Folder + "|Administrator", "message: Site Connection Error", site.Folder + "|Administrator" }, seen);

                seen.Clear();
                // With a site path that does not exist and Cancel pressed at the dialog, the
                // method returns null instead of a connection; the dialog shows the URL as its
                // site name.
                config.SiteUrl = Path.Combine(site.Folder, "missing");
                driver = new System.Windows.Forms.Timer { Interval = 100 };
                driver.Tick += delegate
                {
                    foreach (AuthenticationForm dialog in Application.OpenForms.OfType<AuthenticationForm>().Where(f => f.Visible).ToList())
                    {
                        dialogs.Add(dialog);
                        seen.Add(dialog.SiteName);
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                };
                driver.Start();
                Assert.Null(getSiteConnection.Invoke(null, new object[] { config }));
                driver.Stop();
                Assert.Equal(new[] { config.SiteUrl }, seen);
                // The set holds each dialog once even if several ticks saw it, so each is disposed
                // once.
                foreach (Form dialog in dialogs)
                    dialog.Dispose();
            }
        }

        [Fact]
        public void MapDefinitionThatDoesNotParseShowsTheGeneralErrorThenExits()
        {
            using (SampleSite site = new SampleSite())
            {
                // The unclosed elements make the map definition fail to parse.
                File.WriteAllText(Path.Combine(site.Folder, "Library/Samples/Maps/Town.MapDefinition"), "<MapDefinition><Name>Town");
                using (Process process = SampleSite.Start(site.Options("--basegroups=Base$scaleindex=0")))
                {
                    // The error window is found and dismissed with Return through xdotool. An
                    // Enter on standard input then answers the console prompt, so the process can
                    // end within 30 seconds.
                    string window = SampleSite.WaitForWindow("Pre-cache Tiles Error");
                    SampleSite.XDoTool("key --window " + window + " Return");
                    process.StandardInput.WriteLine();
                    Assert.True(process.WaitForExit(30000));
                }
                Assert.Empty(site.Tiles());
            }
        }

        [Fact]
        public void CommandLineParsingStripsQuotesAddsEachBaseGroupAndNeedsFourExtentNumbers()
        {
            // Option names match without case and quotes around a value are stripped. A token
            // without leading dashes is ignored, and each --basegroups adds a group-to-scales
            // entry. An extent with three numbers leaves OverrideExtent null.
            BatchConfig config = CommandLineHelper.GenerateConfig(new List<string> {
                "--SiteUrl=\"/srv/my site\"", "ignored", "--basegroups=Base$scaleindex=0,1", "--basegroups=Roads$scaleindex=2",
                "--extent=1,2,3", "--showgui", "--threadcount=3" });

            Assert.Equal("/srv/my site", config.SiteUrl);
            Assert.Equal(new Dictionary<string, string> { { "Base", "0,1" }, { "Roads", "2" } }, config.LayerGroupScalePairs);
            Assert.Null(config.OverrideExtent);
            Assert.True(config.ShowGUI);
            Assert.Equal(3, config.ThreadCount);

            // Four numbers fill the extent in min X, min Y, max X, max Y order, so -10.5 is MinX
            // and 40.25 is MaxY.
            config = CommandLineHelper.GenerateConfig(new List<string> { "--extent=-10.5,20,30,40.25" });
            Assert.Equal(-10.5, config.OverrideExtent.Value.MinX);
            Assert.Equal(40.25, config.OverrideExtent.Value.MaxY);
        }

        [Fact]
        public void CachedMapCountsTheTilesOfTheMapOrOfTheOverrideExtent()
        {
            using (SampleSite site = new SampleSite())
            {
                // TotalTiles adds up every chosen group and scale: 24 for Base plus 2 for Roads is
                // 26. With no extent, the row offset is 0.
                CachedMap whole = site.Open("--basegroups=Base$scaleindex=0,1", "--basegroups=Roads$scaleindex=2").Map;
                Assert.Equal(26, whole.TotalTiles);
                Assert.Equal(new[] { "Base", "Roads" }, whole.BaseLayerGroups);
                Assert.Equal(0, whole.RowTileOffset);

                // With the extent, the first tile is row 1, column 2, the top-left of the six
                // tiles in the extent test.
                CachedMap part = site.Open("--basegroups=Base$scaleindex=0", "--extent=-87.7,43.72,-87.65,43.75").Map;
                Assert.Equal(6, part.TotalTiles);
                Assert.Equal(1, part.RowTileOffset);
                Assert.Equal(2, part.ColTileOffset);
            }
        }

        [Fact]
        public void FailedTilesEndTheRunUnlessTheHandlersClearThem()
        {
            using (SampleSite site = new SampleSite())
            {
                File.Delete(Path.Combine(site.Folder, "Library/Samples/Layers/Parcels.LayerDefinition"));
                // With no FailedRenderingTile handler, the first failure's exception leaves
                // RenderAll and nothing is queued as failed.
                CacheTileSettings settings = site.Open("--basegroups=Base$scaleindex=0", "--extent=-87.7,43.72,-87.65,43.75", "--threadcount=4");
                Assert.Throws<FileNotFoundException>(() => settings.RenderAll());
                Assert.Empty(settings.Map.FailedTilesQueue);

                settings = site.Open("--basegroups=Base$scaleindex=0", "--extent=-87.7,43.72,-87.65,43.75", "--threadcount=4");
                List<string> failed = new List<string>();
                HashSet<int> threads = new HashSet<int>();
                settings.BeginRenderingTile += delegate { threads.Add(Thread.CurrentThread.ManagedThreadId); };
                // Setting the ref exception to null marks the failure as handled, so rendering
                // continues and the tile is put on FailedTilesQueue.
                settings.FailedRenderingTile += delegate(CallbackStates state, CachedMap map, string group, int scaleIndex, int row, int column, ref Exception exception)
                {
                    threads.Add(Thread.CurrentThread.ManagedThreadId);
                    failed.Add(row + "_" + column);
                    exception = null;
                };
                settings.RenderAll();

                string[] expected = { "1_2", "1_3", "1_4", "2_2", "2_3", "2_4" };
                Assert.Equal(expected, failed.OrderBy(t => t));
                Assert.Equal(expected, settings.Map.FailedTilesQueue.Select(t => t.Row + "_" + t.Column).OrderBy(t => t));
                // Even with four worker threads, the begin and failure events are raised only on
                // the calling thread.
                Assert.Equal(new[] { Thread.CurrentThread.ManagedThreadId }, threads);
            }
        }

        [Fact]
        public void CancelStopsTheRun()
        {
            using (SampleSite site = new SampleSite())
            {
                CacheTileSettings settings = site.Open("--basegroups=Base$scaleindex=0,1");
                int finishedScales = 0;
                // Setting cancel after the first finished tile stops the run; Cancel stays true
                // afterward, and only the first scale's finish event fires.
                settings.FinishRenderingTile += delegate(CallbackStates state, CachedMap map, string group, int scaleIndex, int row, int column, ref bool cancel) { cancel = true; };
                settings.FinishRenderingScale += delegate { finishedScales++; };
                settings.RenderAll();

                Assert.True(settings.Cancel);
                // The one worker may have started the next tile before the cancel reached it.
                Assert.InRange(site.Tiles().Length, 1, 2);
                Assert.Equal(1, finishedScales);
            }
        }
    }
}
