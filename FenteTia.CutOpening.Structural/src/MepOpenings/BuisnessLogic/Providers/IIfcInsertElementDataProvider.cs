using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.Revit.Extentions.Common.StorageClasses;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;

/// <summary>
/// Interface for providing insert element data for IFC cutting elements.
/// </summary>
public interface IIfcInsertElementDataProvider: IValueProvider<ElementPairAndCuttingElement, InsertElementData> {
    /// <summary>
    /// Fills IFC element data based on the provided element pair and cutting element.
    /// </summary>
    /// <param name="args">Element pair and cutting element associated with the insert element data.</param>
    /// <returns>True if IFC element data is filled successfully, false otherwise.</returns>
    bool FillIfcElementData(ElementPairAndCuttingElement args);
}
