using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace FenteTia.ElementUtils.CreateElementUtils
{
    /// <summary>Placing family instances; the family type is activated first when it is not yet.</summary>
    public static class CreateFamilyInstanceUtils
    {
        private static FamilySymbol Activated(FamilySymbol symbol)
        {
            if (symbol != null && !symbol.IsActive)
            {
                symbol.Activate();
            }

            return symbol;
        }

        public static FamilyInstance NewFamilyInstance(Document document, XYZ location, FamilySymbol symbol, StructuralType structuralType) =>
            document.Create.NewFamilyInstance(location, Activated(symbol), structuralType);

        /// <summary>An instance hosted by <paramref name="host"/> on <paramref name="level"/>.</summary>
        public static FamilyInstance NewFamilyInstance(Document document, XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType) =>
            document.Create.NewFamilyInstance(location, Activated(symbol), host, level, structuralType);

        /// <summary>A face-based instance on the face the reference points at, its X along <paramref name="referenceDirection"/>.</summary>
        public static FamilyInstance NewFamilyInstance(Document document, Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol) =>
            document.Create.NewFamilyInstance(reference, location, referenceDirection, Activated(symbol));

        /// <summary>A face-based instance on <paramref name="face"/>, its X along <paramref name="referenceDirection"/>.</summary>
        public static FamilyInstance NewFamilyInstance(Document document, Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol) =>
            document.Create.NewFamilyInstance(face, location, referenceDirection, Activated(symbol));
    }
}
