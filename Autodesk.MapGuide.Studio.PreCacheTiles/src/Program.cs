/*
 * Entry point: copies the command-line arguments into a list and hands them to
 * CacheTilesController.PreCacheTiles.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            CacheTilesController.PreCacheTiles(new List<string>(args));
        }
    }
}
