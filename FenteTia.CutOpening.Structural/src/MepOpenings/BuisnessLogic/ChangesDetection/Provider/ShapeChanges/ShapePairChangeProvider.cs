/*
 * Flags a form change when the shape derived now from the opening's live element, through the
 * parser's ShapeByOpeningProvider, differs from the pair's stored CurrentElementForm.
 */
using System.Collections.Generic;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Geometry;


namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ShapeChanges;

public class ShapePairChangeProvider : IPairChangesProvider
{

    #region props

    private CoBimCoreManager _coCore { get; set; }

    #endregion

    #region constructors

    public ShapePairChangeProvider(CoBimCoreManager coCore)
    {
        _coCore = coCore;
    }

    #endregion

    #region methods

    /// <inheritdoc />
    public List<ElementChangeType> Provide(ElementPair item)
    {
        var res = new List<ElementChangeType>();
        try
        {
            // Without a live element, or if deriving the shape throws, no change is reported;
            // otherwise the list holds at most one ChangeForm.
            if (item.oElement != null)
            {
                var shape = _coCore.BimParser.ShapeByOpeningProvider.Provide(item);
                if (item.CurrentElementForm != shape)
                {
                    res.Add(ElementChangeType.ChangeForm);
                }
            }
        }
        catch
        {
            // ignored
        }
        return res;
    }

    #endregion

}
