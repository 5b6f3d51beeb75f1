/*
 * Parses a map definition XML string with LINQ to XML into a plain object model: name, coordinate
 * system, extents box, finite display scales and base layer groups. Elements are matched by local
 * name only, so a document reads the same whatever namespace it uses, and the first matching child
 * wins. Numbers are parsed with the invariant culture, so "1.5" reads as 1.5 under any locale.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Autodesk.MapGuide.Studio.MdfModel
{
    /// <summary>
    /// Reads a map definition XML document into an MdfMapDefinition.
    /// </summary>
    public class MdfSax2Parser
    {
        bool _succeeded;
        MdfMapDefinition _map;

        public bool Succeeded
        {
            get { return _succeeded; }
        }

        public MdfMapDefinition Map
        {
            get { return _map; }
        }

        /// <summary>
        /// Parses the document; one that is not a map definition leaves Succeeded false.
        /// </summary>
        public void ParseString(string document)
        {
            // Cleared first so that a failed parse never leaves the previous document's map in
            // place.
            _succeeded = false;
            _map = null;
            XElement root;
            try
            {
                root = XDocument.Parse(document).Root;
            }
            catch (XmlException)
            {
                return;
            }
            if (root.Name.LocalName != "MapDefinition")
                return;

            MdfMapDefinition map = new MdfMapDefinition();
            // The string cast of a null element yields null, so a missing Name or CoordinateSystem
            // leaves the field null instead of throwing.
            map.Name = (string)Child(root, "Name");
            map.CoordinateSystem = (string)Child(root, "CoordinateSystem");
            XElement extents = Child(root, "Extents");
            // Without an Extents element the struct keeps its default value, with all four bounds
            // at zero.
            if (extents != null)
                map.Extents = new MdfBox2D(Number(extents, "MinX"), Number(extents, "MinY"), Number(extents, "MaxX"), Number(extents, "MaxY"));
            XElement baseMap = Child(root, "BaseMapDefinition");
            // Without a BaseMapDefinition, FiniteDisplayScales also stays null rather than empty.
            if (baseMap != null)
            {
                // ToList runs the query now, so the lists keep document order and do not read the
                // XML again later.
                map.FiniteDisplayScales = Children(baseMap, "FiniteDisplayScale")
                    .Select(scale => new MdfDisplayScale { Value = double.Parse(scale.Value, CultureInfo.InvariantCulture) }).ToList();
                map.BaseMapLayerGroups = Children(baseMap, "BaseMapLayerGroup")
                    .Select(group => new MdfBaseMapLayerGroup { Name = (string)Child(group, "Name") }).ToList();
            }
            _map = map;
            _succeeded = true;
        }

        static XElement Child(XElement parent, string name)
        {
            return Children(parent, name).FirstOrDefault();
        }

        static IEnumerable<XElement> Children(XElement parent, string name)
        {
            return parent.Elements().Where(e => e.Name.LocalName == name);
        }

        static double Number(XElement parent, string name)
        {
            return double.Parse(Child(parent, name).Value, CultureInfo.InvariantCulture);
        }
    }

    public class MdfMapDefinition
    {
        public string Name;
        public string CoordinateSystem;
        public MdfBox2D Extents;
        /// <summary>
        /// Null when the map has no base map definition.
        /// </summary>
        public List<MdfBaseMapLayerGroup> BaseMapLayerGroups;
        public List<MdfDisplayScale> FiniteDisplayScales;
    }

    public class MdfBaseMapLayerGroup
    {
        public string Name;
    }

    public class MdfDisplayScale
    {
        public double Value;
    }

    public struct MdfBox2D
    {
        double _minX;
        double _minY;
        double _maxX;
        double _maxY;

        public MdfBox2D(double minX, double minY, double maxX, double maxY)
        {
            _minX = minX;
            _minY = minY;
            _maxX = maxX;
            _maxY = maxY;
        }

        public double MinX
        {
            get { return _minX; }
        }

        public double MinY
        {
            get { return _minY; }
        }

        public double MaxX
        {
            get { return _maxX; }
        }

        public double MaxY
        {
            get { return _maxY; }
        }
    }
}
