// Stand-in for the Revit API (Autodesk.Revit.DB): enumerations, as called.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1,
        RBS_REFERENCE_INSULATION_THICKNESS = -1140136,
        IFC_GUID = -1019000,
        ELEM_CATEGORY_PARAM = -1140362,
        MEP_SECTION_WIDTH_OR_INNER_DIAMETER = -1114101,
        MEP_SECTION_HEIGHT_OR_OUTER_DIAMETER = -1114102,
        MEP_SECTION_WALL_THICKNESS = -1114118,
        FIRE_RATING = -1005500,
        DOOR_FIRE_RATING = FIRE_RATING,
        FAMILY_ROUGH_WIDTH_PARAM = -1001301,
        FAMILY_ROUGH_HEIGHT_PARAM = -1001300,
        FAMILY_WIDTH_PARAM = -1001303,
        FAMILY_HEIGHT_PARAM = -1001305,
        WINDOW_WIDTH = -1001301 + 0,
        WINDOW_HEIGHT = -1001300 + 0,
        INSTANCE_SILL_HEIGHT_PARAM = -1001364,
        INSTANCE_SCHEDULE_ONLY_LEVEL_PARAM = -1001107,
        INSTANCE_ELEVATION_PARAM = -1001360,
        INSTANCE_FREE_HOST_OFFSET_PARAM = -1001367,
        FAMILY_LEVEL_PARAM = -1001352,
        ALL_MODEL_MARK = -1001203,
        ALL_MODEL_INSTANCE_COMMENTS = -1010106,
        ALL_MODEL_TYPE_NAME = -1002002,
        CURVE_ELEM_LENGTH = -1004005,
        ALL_MODEL_FAMILY_NAME = -1002003,
        SYMBOL_NAME_PARAM = -1002002 + 0,
        ELEM_TYPE_PARAM = -1002052,
        ELEM_FAMILY_PARAM = -1002051,
        ELEM_FAMILY_AND_TYPE_PARAM = -1002050,
        RBS_PIPE_OUTER_DIAMETER = -1140225,
        RBS_PIPE_DIAMETER_PARAM = -1140228,
        RBS_CURVE_DIAMETER_PARAM = -1140106,
        RBS_CURVE_WIDTH_PARAM = -1140102,
        RBS_CURVE_HEIGHT_PARAM = -1140105,
        RBS_DUCT_WIDTH_PARAM = -1140102 + 0,
        RBS_DUCT_HEIGHT_PARAM = -1140105 + 0,
        RBS_CALCULATED_SIZE = -1140240,
        RBS_CALCULATED_INSULATION_THICKNESS = -1140135,
        RBS_CABLETRAY_WIDTH_PARAM = -1140159,
        RBS_CABLETRAY_HEIGHT_PARAM = -1140160,
        RBS_CONDUIT_DIAMETER_PARAM = -1140300,
        RBS_START_LEVEL_PARAM = -1140209,
        FABRICATION_HANGER_REFERENCE_DIAMETER = -1152441,
        WALL_BASE_CONSTRAINT = -1001107 - 2,
        WALL_BASE_OFFSET = -1001105,
        WALL_HEIGHT_TYPE = -1001103,
        WALL_USER_HEIGHT_PARAM = -1001104,
        FLOOR_ATTR_THICKNESS_PARAM = -1001108 - 200,
        SCHEDULE_LEVEL_PARAM = -1001107 - 100,
        LEVEL_ELEV = -1007000,
        RBS_SYSTEM_CLASSIFICATION_PARAM = -1140325,
        RBS_SYSTEM_NAME_PARAM = -1140324,
        RBS_PIPING_SYSTEM_TYPE_PARAM = -1140317,
        RBS_DUCT_SYSTEM_TYPE_PARAM = -1140326,
        RBS_CTC_SERVICE_TYPE = -1140160 - 20,
        RBS_PIPE_INNER_DIAM_PARAM = -1140229,
        RBS_INSULATION_THICKNESS_FOR_DUCT = -1140134,
        RBS_INSULATION_THICKNESS_FOR_PIPE = -1140137
    }

    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Floors = -2000032,
        OST_StructuralFraming = -2001320,
        OST_StructuralColumns = -2001330,
        OST_Columns = -2000100,
        OST_FabricationDuctwork = -2008193,
        OST_FabricationPipework = -2008208,
        OST_FabricationContainment = -2008203,
        OST_DuctCurves = -2008000,
        OST_ProjectInformation = -2003101,
        OST_PipeCurves = -2008044,
        OST_CableTray = -2008130,
        OST_Conduit = -2008132,
        OST_GenericModel = -2000151,
        OST_Roofs = -2000035,
        OST_Ceilings = -2000038,
        OST_Doors = -2000023,
        OST_Windows = -2000014,
        OST_Levels = -2000240,
        OST_Views = -2000279,
        OST_Rooms = -2000160,
        OST_MEPSpaces = -2003600,
        OST_StructuralFoundation = -2001300,
        OST_DuctFitting = -2008010,
        OST_DuctAccessory = -2008016,
        OST_FlexDuctCurves = -2008020,
        OST_PipeFitting = -2008049,
        OST_PipeAccessory = -2008055,
        OST_FlexPipeCurves = -2008050,
        OST_CableTrayFitting = -2008126,
        OST_ConduitFitting = -2008128,
        OST_DuctInsulations = -2008123,
        OST_PipeInsulations = -2008122,
        OST_DuctLinings = -2008124,
        OST_MechanicalEquipment = -2001140,
        OST_FabricationHangers = -2008193,
        OST_SWallRectOpening = -2000997,
        OST_IOSModelGroups = -2000095,
        OST_RvtLinks = -2001352,
        OST_Dimensions = -2000260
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
    /// <summary>The base of the host's exceptions.</summary>
    public class ApplicationException : System.Exception
    {
        public ApplicationException(string message) : base(message)
        {
        }
    }

    public class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message)
        {
        }
    }

    public class ArgumentNullException : ArgumentException
    {
        public ArgumentNullException(string parameterName) : base($"The argument '{parameterName}' is null.")
        {
        }
    }

    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message) : base(message)
        {
        }
    }

    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException(string message) : base(message)
        {
        }
    }

    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException(string message) : base(message)
        {
        }
    }
}
