/*
 * Gives shared access to the assembly's SpatialContextUIRes resources through one lazily created
 * instance. Each lookup passes the CultureInfo property when it is set and otherwise lets the
 * ResourceManager use the current UI culture. Setting CultureInfo once therefore changes every
 * later lookup.
 */
using System.Text;
using System.Resources;
using System.IO;
using System.Globalization;

namespace Autodesk.MapGuide.Studio.SpatialContextUI
{
    /// <summary>
    /// Basic wrapper of the default ResourceManager (ResourceManager = SpatialContextUIRes.Resx) from SpatialContextUI to make access to the resources
    /// easier and reduce the number of memory resources allocated.
    /// </summary>
    internal class ResourceMgr
    {
        public static ResourceMgr Instance
        {
            get
            {
                // The instance is created on first access and reused afterwards, and the protected
                // constructor leaves further instances to subclasses.
                if (null == _instance)
                    _instance = new ResourceMgr();
                return _instance;
            }
        }

        public object GetObject(string name)
        {
            object val;

            if (null != CultureInfo)
                val = ResourceManager.GetObject(name, CultureInfo);
            else
                val = ResourceManager.GetObject(name);

            return val;
        }

        public UnmanagedMemoryStream GetStream(string name)
        {
            UnmanagedMemoryStream stream;

            if (null != CultureInfo)
                stream = ResourceManager.GetStream(name, CultureInfo);
            else
                stream = ResourceManager.GetStream(name);

            return stream;
        }

        public string GetString(string name)
        {
            string val = null;

            if (null != CultureInfo)
                val = ResourceManager.GetString(name, CultureInfo);
            else
                val = ResourceManager.GetString(name);

            // A missing or empty string resource comes back as string.Empty, so callers never
            // receive null from this method.
            if (string.IsNullOrEmpty(val))
                val = string.Empty;

            return val;
        }

        public System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The constructor already fills this field, so this branch runs only if a subclass
                // has cleared it.
                if (null == _pResourceManager)
                    _pResourceManager = new System.Resources.ResourceManager("Autodesk.MapGuide.Studio.SpatialContextUI.SpatialContextUIRes", GetType().Assembly);

                return _pResourceManager;
            }
        }

        public System.Globalization.CultureInfo CultureInfo
        {
            get
            {
                return _pCultureInfo;
            }
            set
            {
                _pCultureInfo = value;
            }
        }

        protected ResourceMgr()
        {
            // A null culture means lookups follow the current UI culture until CultureInfo is
            // assigned.
            _pCultureInfo = null;
            _pResourceManager = new System.Resources.ResourceManager("Autodesk.MapGuide.Studio.SpatialContextUI.SpatialContextUIRes", GetType().Assembly);
        }

        protected System.Resources.ResourceManager _pResourceManager;
        protected System.Globalization.CultureInfo _pCultureInfo;
        protected static ResourceMgr _instance = null;
    }
}
