/*
 * Gathers in one place the names of parameters, rule fields and configuration files, plus a few
 * behaviour switches and an ordered list of rule field names. Most members are compile-time
 * constants, but the two flags and the list are static fields that can change at run time and are
 * shared by every user in the process.
 */
using System.Collections.Generic;
using System;

namespace FenteTia.Revit.Extentions.VB
{
    public class GlobalConstantsIE
    {
        #region Fields
        /// <summary>
        /// Because this is a public const, its value is copied into any referencing assembly at
        /// compile time, so changing it means rebuilding those assemblies too.
        /// </summary>
        public const string ConnectionType_RuleParameterName = "ConnectionType";
        internal const string RulesConfigurationChangesVersion = "1.1";
        internal const string RulesConfigurationFileName = "_RulesConfiguration.xml";
        internal const string RulesConfigurationChangesFileName = "_RulesConfigurationChanges.xml";
        internal const string ElementGroupingRoomNumber = "RoomNumber";
        internal const string RoomPowerParameterName = "Design Heating Load";
        internal const string ElementTypePowerParameterName = "Power";
        internal const string HostID = "HostID";
        internal const string BeamDetailType = "Beam Detail Type";
        internal const string H3 = "H3";
        internal const string ColumnDetailType = "Column Detail Type";
        internal const string DistanceTo_ParameterName = "Distance To";
        internal const string ConnectionRotation_ParameterName = "Connection Rotation";
        internal const string ConnectionType_V_RuleParameterName = "V";
        internal const string ConnectionType_H_RuleParameterName = "H";
        internal const string ConnectionDirection_RuleParameterName = "ConnectionDirection";
        internal const string Connect2Category_RuleParameterName = "Connect2Category";
        internal const string IntersectionCategory_RuleParameterName = "IntersectionCategory";
        internal const string IntersectionFamilyType_RuleParameterName = "IntersectionFamilyType";
        internal const string IntersectionMaxDistance_RuleParameterName = "IntersectionMaxDistance";
        /// <summary>
        /// Const flags are fixed at compile time. Unlike the static flags below, they cannot be
        /// switched at run time.
        /// </summary>
        internal const bool AllowVerticalElementsInHorizontalFaceInsert = true;
        internal const bool AllowVerticalElementsInSplit = true;
        internal const string Rule_FieldName = "Rule";
        /// <summary>
        /// This is static rather than const, so code in the assembly can flip it, and every later
        /// reader sees the new value.
        /// </summary>
        internal static bool ShowAdditionalParameters = true;
        internal static bool IsSmartHangers = false;
        /// <summary>
        /// The entry "ConnectionType" matches ConnectionType_RuleParameterName, so renaming one
        /// without the other breaks that match. The list is mutable and shared, so any additions
        /// last for the life of the process.
        /// </summary>
        internal static List<string> SmartHangersRulesOrder = new List<string>()
                                                             {
                                                               "LayoutRule", "LayoutRuleValue",
                                                               "Justification", "SEExtension", "SEExtensionOption", "Offset",
                                                               "ConnectionType", "ConnectionDirection", "Connect2Category",
                                                               "IntersectionCategory", "IntersectionFamilyType"
                                                             };
        #endregion
    }
}
