using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.MapGuide.Studio.PreCacheTiles;
using Autodesk.MapGuide.Studio.Site;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A copy of the sample site in a folder of its own, and PreCacheTiles.exe run on it as a
    /// user runs it.
    /// </summary>
    public class SampleSite : IDisposable
    {
        public const string Map = "Library://Samples/Maps/Town.MapDefinition";
        /// <summary>The sample user's password "admin", encrypted as the program reads it.</summary>
        public const string Password = "IACjexA0b+8=";
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "site-" + Guid.NewGuid().ToString("N"));

        public SampleSite(int tileSize = 300)
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleSite");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(Folder, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            File.WriteAllText(Path.Combine(Folder, "site.properties"), "TileWidth=" + tileSize + "\nTileHeight=" + tileSize + "\nuser.Administrator=admin\n");
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        public string[] Tiles(string group = "")
        {
            string cache = Path.Combine(Folder, "TileCache", "Samples", "Maps", "Town", group);
            return Directory.Exists(cache)
                ? Directory.GetFiles(cache, "*.png", SearchOption.AllDirectories).Select(f => f.Substring(cache.Length)).OrderBy(f => f).ToArray()
                : new string[0];
        }

        public string[] Options(params string[] more)
        {
            return new[] { "--siteurl=" + Folder, "--username=Administrator", "--password=" + Password, "--mapdefinitions=" + Map }.Concat(more).ToArray();
        }

        /// <summary>
        /// The run that the options give, on this site, as CacheTilesController builds it.
        /// </summary>
        public CacheTileSettings Open(params string[] more)
        {
            BatchConfig config = CommandLineHelper.GenerateConfig(Options(more).ToList());
            ConnectionStatus status;
            SiteConnection connection = SiteManager.GetInstance().CreateConnection(config.SiteUrl, config.Username, "admin", out status);
            return new CacheTileSettings(connection, config);
        }

        public static Process Start(string[] options)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PreCacheTiles.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", options.Select(o => "\"" + o + "\"")));
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            return Process.Start(start);
        }

        /// <summary>
        /// Runs the console program to its end, pressing Enter at its prompt; returns its output.
        /// </summary>
        public string Run(params string[] more)
        {
            using (Process process = Start(Options(more)))
            {
                process.StandardInput.WriteLine();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Waits up to a minute for a shown window whose title matches name; returns its id.
        /// </summary>
        public static string WaitForWindow(string name)
        {
            for (int i = 0; i < 600; i++)
            {
                string found = XDoTool("search --onlyvisible --name \"" + name + "\"").Split('\n')[0].Trim();
                if (found.Length > 0)
                    return found;
                Thread.Sleep(100);
            }
            throw new TimeoutException("No window " + name);
        }

        /// <summary>
        /// Clicks the first window, or control, whose title matches name.
        /// </summary>
        public static void Click(string name)
        {
            XDoTool("mousemove --window " + WaitForWindow(name) + " 5 5 click 1");
        }

        public static string XDoTool(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
