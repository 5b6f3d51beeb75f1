/*
 * Runs a tile pre-cache job from command-line options. It builds a BatchConfig and connects to the
 * site, asking for credentials again when the stored ones fail. It then renders either under a
 * status dialog or on the console. In console mode the static ts_ handlers are subscribed to
 * CacheTileSettings events and share static counters and timestamps: the map, group and scale
 * handlers reset and advance the counters, and the tile handlers time each tile and periodically
 * print a remaining-time estimate. Tile failures are collected in a list rather than stopping the
 * run, and the process ends through Environment.Exit(0) in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.MapGuide.Studio.Site;
using Autodesk.MapGuide.Studio.Site.UI;
using System.Security.Cryptography;

namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
    public static class CacheTilesController
    {
        /// <summary>
        /// Console.Clear throws when there is no usable console, and that failure switches off the
        /// closing prompt. Any exception from configuration, connection or rendering ends in one
        /// generic error box. The finally block then ends the process with exit code 0 whether or
        /// not the run succeeded.
        /// </summary>
        public static void PreCacheTiles(List<string> options)
        { //open gui
            try
            {
                Console.Clear();
            }
            catch
            {
                _hasConsole = false;
            }
            try
            {
                BatchConfig config = CommandLineHelper.GenerateConfig(options);
                SiteConnection conn = GetSiteConnection(config);
                if (conn != null)
                {
                    BeginGeneration(conn, config);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(Strings.CacheTilesController.GeneralErrorMessage, Strings.CacheTilesController.GeneralErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // With a console, the process waits for Enter so the last progress output can
                // still be read before the process ends.
                if (_hasConsole == true)
                {
                    Console.WriteLine(Strings.CacheTilesController.ExitMessage);
                    Console.ReadLine();
                }
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Tries the stored credentials first, decrypting the password. On failure it shows the
        /// login dialog prefilled with the site and user, and each OK retries with the entered
        /// values, writing the site and user back into config. A failed retry shows the status
        /// message and loops. Cancelling returns null, so PreCacheTiles skips rendering. The
        /// password typed in the dialog is used as entered, without decryption.
        /// </summary>
        private static SiteConnection GetSiteConnection(BatchConfig config)
        {
            SiteManager manager = SiteManager.GetInstance();
            ConnectionStatus status = ConnectionStatus.ConnectionOk;
            string pwd = Decrypt(config.Password);
            SiteConnection conn = manager.CreateConnection(config.SiteUrl, config.Username, pwd, out status);
            if (conn != null && status == ConnectionStatus.ConnectionOk)
            {
                return conn;
            }
            else
            { //if connection fail, show reconnect dialog
                AuthenticationForm authDialog = new AuthenticationForm();
                authDialog.SiteName = config.SiteUrl;
                authDialog.UserName = config.Username;//fill out site name and username

                string rc;//not really used
                while (authDialog.ShowDialog() == DialogResult.OK)
                {
                    config.SiteUrl = authDialog.SiteName;
                    config.Username = authDialog.UserName;
                    pwd = authDialog.Password;
                    conn = manager.CreateConnection(config.SiteUrl, config.Username, pwd, out status, out rc);
                    if (conn != null && status == ConnectionStatus.ConnectionOk)
                    {
                        return conn;
                    }
                    else
                    {
                        ShowFailedAuthenticationMessageBox(status);
                    }
                }
            }
            return null;
        }

        static void ShowFailedAuthenticationMessageBox(ConnectionStatus status)
        { //show dialog on failed connection attempt
            // The localized text is keyed by the enum name, for example "ConnectionStatus."
            // followed by the status value's name.
            string key = "ConnectionStatus." + status.ToString();
            string statusString = SiteLocalizedStrings.GetString(key);
            string captionString = SiteLocalizedStrings.GetString("SiteExplorer.SiteConnectionError");
            MessageBox.Show(statusString, captionString, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Every tile failure reported in console mode, in arrival order. Only the count and the
        /// newest entry are printed.
        /// </summary>
        static List<Exception> _exceptionList = new List<Exception>();
        //additional log information
        static bool _logableProgress = false;
        /// <summary>
        /// In GUI mode the settings go to StatusForm and _logableProgress stays false. In console
        /// mode the handlers below are subscribed and RenderAll is called directly.
        /// </summary>
        static void BeginGeneration(SiteConnection connection, BatchConfig config)
        {//main function of pre-generation
            CacheTileSettings settings = new CacheTileSettings(connection, config);
            if (config.ShowGUI == true)
            {
                Application.EnableVisualStyles();
                Application.DoEvents();
                StatusForm form = new StatusForm(settings);
                form.ShowDialog();
            }
            else
            { //display progress on console and log visible progress
                _logableProgress = true;
                settings.BeginRenderingMap += new StatusCallback(ts_BeginRenderingMap);
                settings.FinishRenderingMap += new StatusCallback(ts_FinishRenderingMap);
                settings.BeginRenderingGroup += new StatusCallback(ts_BeginRenderingGroup);
                settings.FinishRenderingGroup += new StatusCallback(ts_FinishRenderingGroup);
                settings.BeginRenderingScale += new StatusCallback(ts_BeginRenderingScale);
                settings.FinishRenderingScale += new StatusCallback(ts_FinishRenderingScale);
                settings.BeginRenderingTile += new StatusCallback(ts_BeginRenderingTile);
                settings.FinishRenderingTile += new StatusCallback(ts_FinishRenderingTile);
                settings.FailedRenderingTile += new ErrorCallback(ts_FailedRenderingTile);

                // Seeds the five-second throttle in ts_FinishRenderingTile, so the first report
                // waits for that interval or for more than 500 timed tiles.
                _lastUpdate = DateTime.Now; //initial assignment
                settings.RenderAll();
            }
        }

        /// <summary>
        /// Prints the update time, the map, the group position among the map's groups, the scale
        /// value and its position, and the tile row and column. It then prints tiles done of total
        /// with the remaining-time estimate. The resource format strings contain literal
        /// backslash-t pairs, which are replaced with real tabs. The cancel flag is passed through
        /// and not changed here.
        /// </summary>
        private static void DisplayProgress(CachedMap map, string group, int scaleindex, int row, int column, System.TimeSpan leftTime, ref bool cancel)
        {//display progress when each tile is finished
            Console.WriteLine();
            Console.WriteLine(Strings.CacheTilesController.ConsoleUpdateTime.Replace("\\t", "\t"), DateTime.Now);
            Console.WriteLine(Strings.CacheTilesController.ConsoleCurrentMap.Replace("\\t", "\t"), map.MapInfo.FullName);
            Console.WriteLine(Strings.CacheTilesController.ConsoleCurrentGroup.Replace("\\t", "\t"), group, _groupCount, map.LayerGroupScalePairs.Count);
            Console.WriteLine(Strings.CacheTilesController.ConsoleCurrentScale.Replace("\\t", "\t"), map.GetFiniteScaleValue(scaleindex), _scaleCount, map.LayerGroupScalePairs[group].Length);
            Console.WriteLine(Strings.CacheTilesController.ConsoleCurrentTile.Replace("\\t", "\t"), row, column);
            Console.WriteLine();
            Console.WriteLine(Strings.CacheTilesController.ConsoleOperationFinishTile, _tileCount, _totalTiles, group, leftTime);
            Console.WriteLine();
            if (_exceptionList.Count != 0)
            {
                // Only the error count and the most recent exception are shown, not the whole
                // list.
                Console.WriteLine(Strings.CacheTilesController.ConsoleErrorSummary, _exceptionList.Count, _exceptionList[_exceptionList.Count - 1].ToString());
                Console.WriteLine();
            }
        }

        static void ts_FailedRenderingTile(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref System.Exception exception)
        {//omit the tile
            // The exception is kept, and the by-reference argument is set to null before returning
            // to the caller.
            _exceptionList.Add(exception);
            exception = null;
        }

        static void ts_BeginRenderingMap(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
        {
            // Resets the group and scale counters, so the progress lines count from the start of
            // each map.
            _groupCount = 0;
            _scaleCount = 0;
            _beginRenderMap = DateTime.Now;
            if (_logableProgress)
            {
                Console.WriteLine(string.Format(Strings.CacheTilesController.ConsoleOperationBeginMap, _beginRenderMap, map.MapInfo.FullName));
            }
        }

        static void ts_BeginRenderingGroup(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
        {
            // Counters are 1-based for display, and the scale counter restarts with each group.
            _groupCount++;
            _scaleCount = 0;
            _beginRenderGroup = DateTime.Now;
            if (_logableProgress)
            {
                Console.WriteLine(string.Format(Strings.CacheTilesController.ConsoleOperationBeginGroup, _beginRenderGroup, group, _groupCount, map.LayerGroupScalePairs.Count));
            }

            // Tile timing restarts per group. _totalTiles takes TotalTiles, the map's sum over
            // every group and every selected scale.
            _tileRuns = new List<System.TimeSpan>();
            _tileCount = 0;
            _totalTiles = map.TotalTiles;
        }

        static void ts_BeginRenderingScale(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
        {
            _scaleCount++;
            _beginRenderScale = DateTime.Now;
            if (_logableProgress)
            {
                Console.WriteLine(string.Format(Strings.CacheTilesController.ConsoleOperationBeginScale, _beginRenderScale, map.GetFiniteScaleValue(scaleindex), _scaleCount, map.LayerGroupScalePairs[group].Length));
            }
        }

        static void ts_BeginRenderingTile(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
        {
            _beginRenderTile = DateTime.Now;
        }

        static void ts_FinishRenderingTile(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
        {//calculate the remaining time
            // Each tile's duration is kept until the next report.
            _tileRuns.Add(DateTime.Now - _beginRenderTile);
            _tileCount++;

            // When a report is due, the stored durations are averaged and multiplied by the tiles
            // left. Example: 4 tiles of 2 s each with 4 of 100 done gives an average of 2 s and an
            // estimate of 96 × 2 s = 192 s.
            if (_tileRuns.Count > 500 || (DateTime.Now - _lastUpdate).TotalSeconds > 5)
            {//update if there are more than 500 tasks in queue
                long avgTicks = 0;
                foreach (TimeSpan s in _tileRuns)
                {
                    avgTicks += s.Ticks;
                }
                // The list holds at least the tile just added, so the count is never zero here.
                avgTicks /= _tileRuns.Count;
                // After the first report in a group, _tileCount exceeds the list size, so the new
                // average is blended half and half with the previous one: 2 s and 4 s give 3 s.
                if (_tileCount != _tileRuns.Count)
                { //smooth the last value
                    avgTicks = (avgTicks + _prevDuration.Ticks) / 2;
                }
                _prevDuration = new TimeSpan(avgTicks);
                // The long multiplication is unchecked, so a very large tile count times the
                // average can wrap to a negative tick count.
                TimeSpan secs = new TimeSpan(avgTicks * (_totalTiles - _tileCount));

                if (secs.Ticks < 0)
                {//Value was either too large or too small for a TimeSpan. so set the maximum value possible
                    secs = TimeSpan.MaxValue;
                }

                // Clearing the list starts a new sampling window, and _prevDuration carries the
                // old average into it.
                _tileRuns.Clear();
                _lastUpdate = DateTime.Now;

                DisplayProgress(map, group, scaleindex, row, column, secs, ref cancel);
            }
        }

        static void ts_FinishRenderingScale(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
        {
            // Elapsed time for the scale, measured from the stamp taken in ts_BeginRenderingScale.
            TimeSpan used = DateTime.Now - _beginRenderScale;
            if (_logableProgress)
            {
                Console.WriteLine(string.Format(Strings.CacheTilesController.ConsoleOperationFinishScale, DateTime.Now, map.GetFiniteScaleValue(scaleindex), used));
            }
        }

        static void ts_FinishRenderingGroup(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
        {
            TimeSpan used = DateTime.Now - _beginRenderGroup;
            if (_logableProgress)
            {
                Console.WriteLine(string.Format(Strings.CacheTilesController.ConsoleOperationFinishGroup, DateTime.Now, group, used));
            }
        }

        static void ts_FinishRenderingMap(CallbackStates state, CachedMap map, string group, int scaleindex, int row, int column, ref bool cancel)
        {
            // Elapsed time for the whole map, followed by a summary of the map-wide tile total and
            // the number of collected failures. The "\n" is passed as a third format argument.
            TimeSpan used = DateTime.Now - _beginRenderMap;
            if (_logableProgress)
            {
                Console.WriteLine(string.Format(Strings.CacheTilesController.ConsoleOperationFinishMap, DateTime.Now, map.MapInfo.FullName, used));
                Console.WriteLine(Strings.CacheTilesController.CompleteMessage, _totalTiles, _exceptionList.Count, "\n");
            }
        }

        #region encoding and decoding
        /// <summary>
        /// The MD5 hash of this phrase, 16 bytes, becomes the Triple DES key in Decrypt.
        /// </summary>
        static readonly string KEY = "<PASSWORD_ENCRYPTION_KEY>";
        /// <summary>
        /// Reverses the password encoding: Base64 text becomes bytes, Triple DES in ECB mode
        /// decrypts them with MD5(KEY) as key, and the result is read as UTF-8. An empty string
        /// returns empty without using the cipher. Malformed Base64 or bad padding makes the
        /// conversion or TransformFinalBlock throw, and that reaches the error box in
        /// PreCacheTiles.
        /// </summary>
        private static string Decrypt(string encrypted)
        {
            if (encrypted.Length == 0) return "";
            TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();
            provider.Key = hashProvider.ComputeHash(Encoding.UTF8.GetBytes(KEY));
            provider.Mode = CipherMode.ECB;

            ICryptoTransform transform = provider.CreateDecryptor();
            byte[] buffer = Convert.FromBase64String(encrypted);
            byte[] buffer2 = transform.TransformFinalBlock(buffer, 0, buffer.Length);
            string str = Encoding.UTF8.GetString(buffer2);
            provider = null;
            return str;
        }
        #endregion

        #region Time Variables
        /// <summary>
        /// Start stamps for the current map, group, scale and tile. The matching finish handlers
        /// subtract them to get elapsed time.
        /// </summary>
        static DateTime _beginRenderMap;
        static DateTime _beginRenderGroup;
        static DateTime _beginRenderScale;
        static DateTime _beginRenderTile;
        /// <summary>
        /// Time of the last progress report, used by the five-second throttle.
        /// </summary>
        static DateTime _lastUpdate;

        /// <summary>
        /// Tile durations since the last report. The list is recreated for each group.
        /// </summary>
        static List<TimeSpan> _tileRuns;
        /// <summary>
        /// Average tile duration from the previous report, used for smoothing.
        /// </summary>
        static TimeSpan _prevDuration;
        /// <summary>
        /// Group and scale positions shown in progress lines, plus tiles finished in the current
        /// group and the tile total used for the estimate.
        /// </summary>
        static long _groupCount;
        static long _scaleCount;
        static long _tileCount;
        static long _totalTiles;
        /// <summary>
        /// Cleared by PreCacheTiles when Console.Clear fails. It controls the final Enter prompt.
        /// </summary>
        static bool _hasConsole = true;
        #endregion
    }
}
