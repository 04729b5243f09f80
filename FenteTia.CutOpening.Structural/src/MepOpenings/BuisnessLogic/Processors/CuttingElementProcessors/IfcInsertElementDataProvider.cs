using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;
using FenteTia.Revit.Extentions.Common.StorageClasses;
using FenteTia.Revit.Extentions.IFC;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Processors.CuttingElementProcessors
{
    /// <summary>
    /// Reads the insertion data (shape, sizes, location points, width and height directions) of a cutting element
    /// imported from IFC from its geometry, for the built-in category of the element. Null when the cutting element
    /// has no Revit element or category, when the geometry gives no data, or when the reading throws.
    /// </summary>
    public class IfcInsertElementDataProvider : IValueProvider<ElementPairAndCuttingElement, InsertElementData>
    {
        private readonly CoBimCoreManager _coCore;

        public IfcInsertElementDataProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
        }

        public InsertElementData Provide(ElementPairAndCuttingElement item)
        {
            Element element = item?.Ce?.oElement;
            if (element?.Category == null)
            {
                return null;
            }

            try
            {
                var category = (BuiltInCategory)element.Category.Id.IntOrLong();
                return IfcGeometry.GetInsertElementData(element, category, false, true);
            }
            catch
            {
                return null;
            }
        }
    }
}
