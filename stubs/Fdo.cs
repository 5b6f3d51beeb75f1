// Stand-in for the FDO library's OSGeo.FDO.Commands.SpatialContext namespace, which no registry
// serves: only the enum value that SpatialContextInfo uses.
namespace OSGeo.FDO.Commands.SpatialContext
{
    public enum SpatialContextExtentType
    {
        SpatialContextExtentType_Static
    }
}
