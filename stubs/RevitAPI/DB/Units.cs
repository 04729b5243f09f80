// Stand-in for the Revit API (Autodesk.Revit.DB): type ids of specs, units and parameter groups, labels, unit conversion.
namespace Autodesk.Revit.DB
{
    public enum DisplayUnit
    {
        METRIC = 0,
        IMPERIAL = 1
    }

    /// <summary>A typed identifier such as "autodesk.spec:spec.bool-1.0.0".</summary>
    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId() : this(string.Empty)
        {
        }

        public ForgeTypeId(string typeId)
        {
            TypeId = typeId ?? string.Empty;
        }

        public string TypeId { get; }

        public bool Empty() => TypeId.Length == 0;

        public bool Equals(ForgeTypeId other) => other is not null && other.TypeId == TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId.GetHashCode();
        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
        public override string ToString() => TypeId;
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Number { get; } = new ForgeTypeId("autodesk.spec.aec:number-2.0.0");
        public static ForgeTypeId Length { get; } = new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        public static ForgeTypeId Area { get; } = new ForgeTypeId("autodesk.spec.aec:area-2.0.0");
        public static ForgeTypeId Angle { get; } = new ForgeTypeId("autodesk.spec.aec:angle-2.0.0");

        public static class Boolean
        {
            public static ForgeTypeId YesNo { get; } = new ForgeTypeId("autodesk.spec:spec.bool-1.0.0");
        }

        public static class String
        {
            public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.spec:spec.string-2.0.0");
        }

        public static class Int
        {
            public static ForgeTypeId Integer { get; } = new ForgeTypeId("autodesk.spec:spec.int64-2.0.0");
        }
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId Feet { get; } = new ForgeTypeId("autodesk.unit.unit:feet-1.0.1");
        public static ForgeTypeId Inches { get; } = new ForgeTypeId("autodesk.unit.unit:inches-1.0.1");
        public static ForgeTypeId Meters { get; } = new ForgeTypeId("autodesk.unit.unit:meters-1.0.1");
        public static ForgeTypeId Centimeters { get; } = new ForgeTypeId("autodesk.unit.unit:centimeters-1.0.1");
        public static ForgeTypeId Millimeters { get; } = new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1");
        public static ForgeTypeId Degrees { get; } = new ForgeTypeId("autodesk.unit.unit:degrees-1.0.1");
        public static ForgeTypeId Radians { get; } = new ForgeTypeId("autodesk.unit.unit:radians-1.0.1");
    }

    public static class GroupTypeId
    {
        public static ForgeTypeId AdskModelProperties { get; } = new ForgeTypeId("autodesk.parameter.group:adskModelProperties-1.0.0");
        public static ForgeTypeId Construction { get; } = new ForgeTypeId("autodesk.parameter.group:construction-1.0.0");
        public static ForgeTypeId Insulation { get; } = new ForgeTypeId("autodesk.parameter.group:insulation-1.0.0");
        public static ForgeTypeId IdentityData { get; } = new ForgeTypeId("autodesk.parameter.group:identityData-1.0.0");
        public static ForgeTypeId Geometry { get; } = new ForgeTypeId("autodesk.parameter.group:geometry-1.0.0");
        public static ForgeTypeId Constraints { get; } = new ForgeTypeId("autodesk.parameter.group:constraints-1.0.0");
        public static ForgeTypeId Data { get; } = new ForgeTypeId("autodesk.parameter.group:data-1.0.0");
        public static ForgeTypeId General { get; } = new ForgeTypeId("autodesk.parameter.group:general-1.0.0");
        public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.parameter.group:text-1.0.0");
    }

    public static class LabelUtils
    {
        /// <summary>The user-visible name of a built-in parameter: its words, in title case.</summary>
        public static string GetLabelFor(BuiltInParameter parameter)
        {
            string name = Enum.IsDefined(typeof(BuiltInParameter), parameter) ? parameter.ToString() : ((long)parameter).ToString();
            return string.Join(" ", name.Split('_').Where(w => w.Length > 0).Select(w => w.Substring(0, 1) + w.Substring(1).ToLowerInvariant()));
        }

        public static string GetLabelFor(BuiltInCategory category) => category.ToString().Replace("OST_", string.Empty);

        /// <summary>The user-visible name of a parameter group: the last part of its id, split into words.</summary>
        public static string GetLabelForGroup(ForgeTypeId groupTypeId)
        {
            string id = groupTypeId?.TypeId ?? string.Empty;
            int colon = id.LastIndexOf(':');
            string core = id.Substring(colon + 1);
            int dash = core.IndexOf('-');
            core = dash >= 0 ? core.Substring(0, dash) : core;
            if (core.StartsWith("adsk"))
            {
                core = core.Substring(4);
            }

            var words = new System.Text.StringBuilder();
            foreach (char c in core)
            {
                if (char.IsUpper(c) && words.Length > 0)
                {
                    words.Append(' ');
                }

                words.Append(words.Length == 0 ? char.ToUpperInvariant(c) : c);
            }

            return words.ToString();
        }
    }

    /// <summary>Converts between the internal unit (feet, radians) and display units.</summary>
    public static class UnitUtils
    {
        private static double Factor(ForgeTypeId unit)
        {
            if (unit == UnitTypeId.Feet) return 1;
            if (unit == UnitTypeId.Inches) return 12;
            if (unit == UnitTypeId.Meters) return 0.3048;
            if (unit == UnitTypeId.Centimeters) return 30.48;
            if (unit == UnitTypeId.Millimeters) return 304.8;
            if (unit == UnitTypeId.Degrees) return 180 / Math.PI;
            if (unit == UnitTypeId.Radians) return 1;
            throw new Exceptions.ArgumentException($"Unknown unit {unit}.");
        }

        public static double ConvertToInternalUnits(double value, ForgeTypeId unit) => value / Factor(unit);

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unit) => value * Factor(unit);

        public static double Convert(double value, ForgeTypeId from, ForgeTypeId to) => ConvertFromInternalUnits(ConvertToInternalUnits(value, from), to);
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>The units settings of a document: its unit system.</summary>
    public class Units
    {
        public Units(UnitSystem unitSystem)
        {
            UnitSystem = unitSystem;
        }

        public UnitSystem UnitSystem { get; }
    }

    public enum UnitSystem
    {
        Metric = 0,
        Imperial = 1
    }

    public partial class Document
    {
        public Units GetUnits() => new Units(DisplayUnitSystem == DisplayUnit.IMPERIAL ? UnitSystem.Imperial : UnitSystem.Metric);
    }
}
