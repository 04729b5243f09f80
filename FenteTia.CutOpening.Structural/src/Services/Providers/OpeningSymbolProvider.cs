/*
 * Gets the family symbol used for quad-shaped openings in a given document by asking
 * CutDocumentManager for OpeningShape.Quad.
 */
using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.CutOpening.Structural.Services.Providers
{
    public class OpeningSymbolProvider : IValueProvider<Document, FamilySymbol>
    {
        public FamilySymbol Provide(Document doc)
        {
            return CutDocumentManager.GetOpeningSymbolByOpeningShape(doc, FenteTia.CutOpening.Domain.Enums.OpeningShape.Quad);
        }
    }
}
