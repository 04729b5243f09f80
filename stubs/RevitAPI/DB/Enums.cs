// Stand-in for the Revit API (Autodesk.Revit.DB): enumerations, as called.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1,
        RBS_REFERENCE_INSULATION_THICKNESS = -1140136
    }

    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Floors = -2000032,
        OST_StructuralFraming = -2001320,
        OST_StructuralColumns = -2001330,
        OST_DuctCurves = -2008000,
        OST_PipeCurves = -2008044,
        OST_CableTray = -2008130,
        OST_Conduit = -2008132,
        OST_GenericModel = -2000151
    }

    public enum ConnectorProfileType
    {
        Invalid = -1,
        Round = 0,
        Rectangular = 1,
        Oval = 2
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        NonStructural,
        Beam,
        Brace,
        Column,
        Footing,
        UnknownFraming
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message) : base(message)
        {
        }
    }
}
