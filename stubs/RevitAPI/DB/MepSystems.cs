// Stand-in for the Revit API (Autodesk.Revit.DB): MEP system types, and the system parameters of MEP elements.
namespace Autodesk.Revit.DB
{
    public enum MEPSystemClassification
    {
        UndefinedSystemClassification = 0,
        SupplyAir = 1,
        ReturnAir = 2,
        ExhaustAir = 3,
        SupplyHydronic = 7,
        ReturnHydronic = 8,
        Sanitary = 16,
        Vent = 17,
        Storm = 18,
        DomesticHotWater = 19,
        DomesticColdWater = 20,
        FireProtectWet = 23,
        FireProtectDry = 24,
        FireProtectPreaction = 25,
        FireProtectOther = 26,
        OtherPipe = 27,
        OtherAir = 30,
        PowerCircuit = 32,
        DataCircuit = 36,
        CableTrayConduit = 40
    }

    /// <summary>A system type (supply air, domestic cold water, ...): its classification.</summary>
    public class MEPSystemType : ElementType
    {
        public MEPSystemType(Document document, BuiltInCategory category, string name, MEPSystemClassification classification)
            : base(document, document.Settings.Categories.get_Item(category), name)
        {
            SystemClassification = classification;
        }

        public MEPSystemClassification SystemClassification { get; }
        public string Abbreviation { get; set; } = string.Empty;
    }

    public partial class Element
    {
        /// <summary>
        /// Puts an MEP element in a system: writes its system type, classification and system name parameters, as the
        /// host does for the elements of a system.
        /// </summary>
        public void SetMepSystem(MEPSystemType systemType, string systemName)
        {
            BuiltInParameter typeParameter = Category?.BuiltInCategory == BuiltInCategory.OST_PipeCurves || Category?.BuiltInCategory == BuiltInCategory.OST_PipeFitting
                ? BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM
                : BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM;
            AddParameter("System Type", StorageType.ElementId, typeParameter).Set(systemType?.Id ?? ElementId.InvalidElementId);
            AddParameter("System Classification", StorageType.String, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM)
                .Set(systemType?.SystemClassification.ToString() ?? string.Empty);
            AddParameter("System Name", StorageType.String, BuiltInParameter.RBS_SYSTEM_NAME_PARAM).Set(systemName ?? string.Empty);
        }
    }
}
