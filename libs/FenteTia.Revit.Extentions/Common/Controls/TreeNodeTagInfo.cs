/*
 * Bundles a Revit category, family and type element ID with a preview bitmap; all four are
 * settable properties and nothing here checks them.
 */
using System.Drawing;
using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.Common.Controls;

public class TreeNodeTagInfo
{
    private ElementId _categoryId;

    private Bitmap _previewImage;

    private ElementId _typeId;

    private ElementId _familyId;

    /// <summary>
    /// Neither constructor sets this flag, so it starts false even when a null image is passed, and
    /// it never follows PreviewImage.
    /// </summary>
    public bool NoImage { get; set; }

    /// <summary>
    /// This overload leaves FamilyId null.
    /// </summary>
    public TreeNodeTagInfo(ElementId catId, ElementId typeId, Bitmap image)
    {
        _categoryId = catId;
        _typeId = typeId;
        _previewImage = image;
    }

    public TreeNodeTagInfo(ElementId catId, ElementId famId, ElementId typeId, Bitmap image)
    {
        _categoryId = catId;
        _typeId = typeId;
        _familyId = famId;
        _previewImage = image;
    }

    public ElementId TypeId
    {
        get => _typeId;
        set => _typeId = value;
    }

    public ElementId FamilyId
    {
        get => _familyId;
        set => _familyId = value;
    }

    public Bitmap PreviewImage
    {
        get => _previewImage;
        set => _previewImage = value;
    }

    public ElementId CategoryId
    {
        get => _categoryId;
        set => _categoryId = value;
    }
}
