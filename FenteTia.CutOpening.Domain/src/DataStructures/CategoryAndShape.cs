/*
 * Fluent builder that records an element category, a cutting type, an opening shape and a
 * connector profile shape, then stamps them onto the cutter of an interference result. Create sets
 * the two categories, OfShape and OfConnectorProfileShape adjust the rest on the same instance,
 * and FillInfo copies all four values.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.Domain.DataStructures;

public class CategoryAndShape
{
    private ElementCategory _categoryType;
    private CuttingElementType _cuttingCategory;
    private OpeningShape _shape = OpeningShape.Rectangle;
    /// <summary>
    /// Stays -1 unless OfConnectorProfileShape is called, which stores the enum as its int value.
    /// </summary>
    private int _profileShape = -1;


    public ElementCategory CategoryType
    {
        get { return _categoryType; }
    }

    public CuttingElementType CuttingCategory
    {
        get { return _cuttingCategory; }
    }

    public OpeningShape Shape
    {
        get { return _shape; }
    }

    public int ProfileShape
    {
        get { return _profileShape; }
    }

    private CategoryAndShape(ElementCategory categoryType, CuttingElementType cuttingCategory)
    {
        _categoryType = categoryType;
        _cuttingCategory = cuttingCategory;
    }

    public static CategoryAndShape Create(ElementCategory categoryType, CuttingElementType cuttingCategory)
    {
        return new CategoryAndShape(categoryType, cuttingCategory);
    }

    public CategoryAndShape OfShape(OpeningShape shape)
    {
        _shape = shape;
        return this;
    }

    public CategoryAndShape OfConnectorProfileShape(Autodesk.Revit.DB.ConnectorProfileType shape)
    {
        _profileShape = (int)shape;
        return this;
    }

    /// <summary>
    /// Either ElementCategory.None or CuttingElementType.Undefined makes the combination invalid,
    /// whatever the shape.
    /// </summary>
    public bool IsValid()
    {
        return CategoryType != ElementCategory.None && CuttingCategory != CuttingElementType.Undefined;
    }

    /// <summary>
    /// Changes pair.Cutter in place and returns the same pair for chaining.
    /// </summary>
    public IInterferenceResult FillInfo(IInterferenceResult pair)
    {
        pair.Cutter.SourceCategory = CategoryType;
        pair.Cutter.SourceType = CuttingCategory;
        pair.Cutter.Shape = Shape;
        pair.Cutter.ProfileShape = ProfileShape;
        return pair;
    }
}
