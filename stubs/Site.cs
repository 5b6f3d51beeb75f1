// Stand-in for the map server site that the maker's Site library connects to. A server renders
// tiles, so it is not rebuilt: the site here is a folder on this machine, named by the site URL.
//
//   site.properties  lines of key=value: TileWidth and TileHeight (300 when unset), and
//                    user.NAME=PASSWORD for each user of the site
//   Library/...      the library resources, each a file at the path of its resource id after
//                    "Library://" (map definitions, layer definitions)
//   TileCache/...    the tiles GetTileImage draws: MAP PATH/GROUP/SCALE INDEX/ROW_COLUMN.png
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.MapGuide.Studio.Site
{
    public enum ConnectionStatus
    {
        ConnectionOk,
        SiteNotFound,
        InvalidCredentials
    }

    public class SiteManager
    {
        static readonly SiteManager _instance = new SiteManager();

        public static SiteManager GetInstance()
        {
            return _instance;
        }

        public SiteConnection CreateConnection(string siteUrl, string userName, string password, out ConnectionStatus status)
        {
            string propertiesFile = Path.Combine(siteUrl ?? "", "site.properties");
            if (string.IsNullOrEmpty(siteUrl) || !File.Exists(propertiesFile))
            {
                status = ConnectionStatus.SiteNotFound;
                return null;
            }
            Dictionary<string, string> properties = File.ReadAllLines(propertiesFile)
                .Where(line => line.Contains("="))
                .ToDictionary(line => line.Substring(0, line.IndexOf('=')).Trim(), line => line.Substring(line.IndexOf('=') + 1).Trim());
            string expected;
            if (userName == null || !properties.TryGetValue("user." + userName, out expected) || expected != (password ?? ""))
            {
                status = ConnectionStatus.InvalidCredentials;
                return null;
            }
            status = ConnectionStatus.ConnectionOk;
            return new SiteConnection(siteUrl, properties);
        }

        public SiteConnection CreateConnection(string siteUrl, string userName, string password, out ConnectionStatus status, out string rc)
        {
            SiteConnection connection = CreateConnection(siteUrl, userName, password, out status);
            rc = status.ToString();
            return connection;
        }
    }

    public class SiteConnection
    {
        readonly string _folder;
        readonly Dictionary<string, string> _properties;

        internal SiteConnection(string folder, Dictionary<string, string> properties)
        {
            _folder = folder;
            _properties = properties;
        }

        /// <summary>
        /// The map whose resource id, without its type, is resourceId.
        /// </summary>
        public MapInfo NewMapInfo(string resourceId)
        {
            return new MapInfo(this, resourceId);
        }

        internal string PathOf(string resourceId)
        {
            return Path.Combine(_folder, resourceId.Replace("://", "/"));
        }

        internal int TileSize(string key)
        {
            string value;
            return _properties.TryGetValue(key, out value) ? int.Parse(value) : 300;
        }

        internal string TilePath(string map, string group, int scaleIndex, int row, int column)
        {
            return Path.Combine(_folder, "TileCache", map.Substring(map.IndexOf("://") + 3), group, scaleIndex.ToString(), row + "_" + column + ".png");
        }
    }

    public class MapInfo
    {
        readonly SiteConnection _connection;
        readonly string _fullName;
        readonly Lazy<XDocument> _definition;

        internal MapInfo(SiteConnection connection, string fullName)
        {
            _connection = connection;
            _fullName = fullName;
            _definition = new Lazy<XDocument>(() => XDocument.Load(_connection.PathOf(ToString())));
        }

        public string FullName
        {
            get { return _fullName; }
        }

        public string Name
        {
            get { return _fullName.Substring(_fullName.LastIndexOf('/') + 1); }
        }

        public string FolderName
        {
            get { return _fullName.Substring(0, _fullName.LastIndexOf('/') + 1); }
        }

        public int TileWidth
        {
            get { return _connection.TileSize("TileWidth"); }
        }

        public int TileHeight
        {
            get { return _connection.TileSize("TileHeight"); }
        }

        public override string ToString()
        {
            return _fullName + ".MapDefinition";
        }

        /// <summary>
        /// Writes the map definition XML into the stream and leaves it at its start.
        /// </summary>
        public void Open(Stream stream)
        {
            byte[] content = File.ReadAllBytes(_connection.PathOf(ToString()));
            stream.Write(content, 0, content.Length);
            stream.Position = 0;
        }

        /// <summary>
        /// Draws the tile into the site's tile cache, refusing a group the map lacks, a scale
        /// index out of range and a group whose layer definitions are not all in the site.
        /// </summary>
        public void GetTileImage(string group, int column, int row, int scaleIndex)
        {
            XElement baseMap = _definition.Value.Root.Element("BaseMapDefinition");
            XElement layerGroup = baseMap == null ? null : baseMap.Elements("BaseMapLayerGroup").FirstOrDefault(g => (string)g.Element("Name") == group);
            if (layerGroup == null)
                throw new ArgumentException("The map has no base layer group " + group);
            if (scaleIndex < 0 || scaleIndex >= baseMap.Elements("FiniteDisplayScale").Count())
                throw new ArgumentOutOfRangeException("scaleIndex", scaleIndex, "No such finite display scale");
            foreach (XElement layer in layerGroup.Elements("BaseMapLayer"))
            {
                string layerDefinition = _connection.PathOf((string)layer.Element("ResourceId"));
                if (!File.Exists(layerDefinition))
                    throw new FileNotFoundException("Resource not found: " + (string)layer.Element("ResourceId"));
            }

            string path = _connection.TilePath(_fullName, group, scaleIndex, row, column);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Bitmap tile = new Bitmap(TileWidth, TileHeight))
            {
                tile.Save(path, ImageFormat.Png);
            }
        }
    }

    public static class SiteLocalizedStrings
    {
        static readonly Dictionary<string, string> _strings = new Dictionary<string, string>
        {
            { "ConnectionStatus.ConnectionOk", "Connected to the site." },
            { "ConnectionStatus.SiteNotFound", "The site could not be found." },
            { "ConnectionStatus.InvalidCredentials", "The user name or password is not valid." },
            { "SiteExplorer.SiteConnectionError", "Site Connection Error" },
        };

        /// <summary>
        /// The text for key, or the key itself where there is none.
        /// </summary>
        public static string GetString(string key)
        {
            string text;
            return _strings.TryGetValue(key, out text) ? text : key;
        }
    }
}
