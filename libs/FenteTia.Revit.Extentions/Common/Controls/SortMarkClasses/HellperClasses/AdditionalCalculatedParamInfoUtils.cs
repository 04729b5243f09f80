/*
 * Defines three fixed identifier strings for special parameter-list entries and builds descriptor
 * objects that carry them, with captions taken from translation lookups that fall back to the
 * English defaults shown. The string extension methods compare a uid against each identifier, so
 * callers can tell these entries apart from real parameters.
 */
using System.Diagnostics.CodeAnalysis;

using Autodesk.Revit.DB;

using FenteTia.BimCore.Models.Parameters;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions.Utilities;

namespace FenteTia.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses {
   [SuppressMessage("SonarQube", "S101:Types should be named in PascalCase", Justification = "<Pending>")]
   public static class AdditionalCalculatedParamInfoUtils {

      public static string ByConfigParamGuid = "6D0E0173-3C21-4896-B996-9FB0F8EF743B";
      public static string CreateSharedParamGuid = "9F2B2CB6-2F4E-4915-B0DB-F47B31083911";
      public static string CalculatedSortMarkParamGuid = "954C61B0-1066-4FE2-89EE-4832D32C8857";

      public static ParamInfo ConstructByConfigurationParamInfo() =>
         new(ByConfigParamGuid, TranslationUtilities.GetText("globalCaptionParameterByConfiguration", "<Select Predefined Configuration with Parameter>"));

      public static ParamInfo ConstructCreateSharedParamParamInfo() =>
         new(CreateSharedParamGuid, TranslationUtilities.GetText("globalCaptionCreateNewSharedParameterItem", "<Create New Shared Parameter>"));


      /// <summary>
      /// Same identifier and caption as the ParamInfo above, but as a ParameterInfo marked Virtual
      /// with StorageType.None.
      /// </summary>
      public static ParameterInfo ConstructCreateSharedParamParameterInfo() => new(TranslationUtilities.GetText("globalCaptionCreateNewSharedParameterItem", "<Create New Shared Parameter>"), StorageType.None) { Virtual = true, Uid = CreateSharedParamGuid };

      /// <summary>
      /// Describes a read-only integer value marked as calculated rather than read from an element.
      /// </summary>
      public static ParamInfo ConstructSortMarkNumberParameterData() => new() { Uid = CalculatedSortMarkParamGuid, Name = TranslationUtilities.GetText("globalCaptionSortMarkNumber", "Sort Mark Number"), Source = BimCore.Enums.ParameterSource.Calculated, ParamStorageType = StorageType.Integer, IsReadOnly = true };


      /// <summary>
      /// String equality is exact and case-sensitive, so a lowercase form of the same GUID returns
      /// false.
      /// </summary>
      public static bool IsByConfigParam(this string uid) => uid == ByConfigParamGuid;

      public static bool IsCreateSharedParamGuid(this string uid) => uid == CreateSharedParamGuid;

      public static bool IsCalculatedSortMarkParamGuid(this string uid) => uid == CalculatedSortMarkParamGuid;
   }
}
