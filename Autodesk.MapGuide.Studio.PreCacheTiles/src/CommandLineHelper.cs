/*
 * Turns a list of command-line tokens into a BatchConfig: each token of the form --key or
 * --key=value sets one setting, and tokens without the leading dashes or with unknown keys are
 * skipped.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.MapGuide.Studio.PreCacheTiles
{
    public static class CommandLineHelper
    {
        public static BatchConfig GenerateConfig(List<string> options)
        {
            BatchConfig config = new BatchConfig();
            // Created up front so LayerGroupScalePairs is never null, even when no basegroups
            // option is given.
            config.LayerGroupScalePairs = new Dictionary<string, string>();
            //Parsing parameter
            foreach (string item in options)
            {
                if (item.StartsWith("--"))
                {
                    string key = null;
                    string value = null;

                    // The split is at the first '=', so the value may itself contain '='; without
                    // one, value stays null. Example: --ThreadCount=4 gives key threadcount and
                    // value 4.
                    if (item.IndexOf("=") > 0)
                    {
                        key = item.Substring(0, item.IndexOf("="));
                        value = item.Substring(item.IndexOf("=")+1).Trim();
                    }
                    else
                    {
                        key = item;
                    }
                    //remove the "--"
                    key = key.Substring(2).ToLower().Trim();

                    // Strips one pair of surrounding double quotes; a lone quote character is left
                    // as is.
                    if (!string.IsNullOrEmpty(value) && 
                        value.Length > 1 && 
                        value.StartsWith("\"") && 
                        value.EndsWith("\""))
                    {
                        value = value.Substring(1, value.Length - 2);
                    }


                    switch (key)
                    {
                        case "mapdefinitions":
                            config.MapDefinition = value;
                            break;
                        case "siteurl":
                            config.SiteUrl = value;
                            break;
                        case "username":
                            config.Username = value;
                            break;
                        case "password":
                            config.Password = value;
                            break;
                        case "threadcount":
                            // A missing or non-numeric value makes int.Parse throw, ending the
                            // whole parse.
                            config.ThreadCount = int.Parse(value);
                            break;
                        // This flag and showgui are set to true whatever value follows '='.
                        case "randomrize":
                            config.Randomize = true;
                            break;
                        case "showgui":
                            config.ShowGUI = true;
                            break;
                        case "basegroups":
                            // Example: Base$scaleindex=0-3 gives group Base and scales 0-3; the
                            // marker is case-sensitive, and a missing marker makes Substring
                            // throw. A repeated group name makes Dictionary.Add throw.
                            int index = value.IndexOf("$scaleindex=");
                            string groupName = value.Substring(0, index);
                            string scaleIndex = value.Substring(index + "$scaleindex=".Length);
                            config.LayerGroupScalePairs.Add(groupName, scaleIndex);
                            break;
                        case "extent":
                            // Expects minX,minY,maxX,maxY in invariant culture, e.g.
                            // 0,0,100.5,200; any other count or a bad number leaves OverrideExtent
                            // unchanged without error.
                            string[] list = value.Split(new char[] { ',' });
                            double minX;
                            double minY;
                            double maxX;
                            double maxY;

                            if (list.Length == 4 &&
                                double.TryParse(list[0], NumberStyles.Float, CultureInfo.InvariantCulture, out minX) &&
                                double.TryParse(list[1], NumberStyles.Float, CultureInfo.InvariantCulture, out minY) &&
                                double.TryParse(list[2], NumberStyles.Float, CultureInfo.InvariantCulture, out maxX) &&
                                double.TryParse(list[3], NumberStyles.Float, CultureInfo.InvariantCulture, out maxY))
                            {
                                config.OverrideExtent = new MdfModel.MdfBox2D(minX, minY, maxX, maxY);
                            }
                            break;
                    }
                }
            }
            return config;
        }
    }
}
