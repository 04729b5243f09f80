/*
 * Reports ChangedOpeningType when the family-and-type name stored on the pair differs from the one
 * read now from the opening element.
 */
using System.Collections.Generic;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.TypeChanges;

public class FamilyTypePairChangeProvider : IPairChangesProvider
{

    #region props

    private CoBimCoreManager _docH { get; set; }

    #endregion

    #region constructor

    public FamilyTypePairChangeProvider(CoBimCoreManager docH)
    {
        _docH = docH;
    }

    #endregion

    #region methods

    /// <inheritdoc />
    public List<ElementChangeType> Provide(ElementPair item)
    {
        var res = new List<ElementChangeType>();
        try
        {

            // A blank stored name leaves nothing to compare, and any exception while reading the
            // current name also gives an empty list, so the result holds at most one
            // ChangedOpeningType.
            if (!string.IsNullOrWhiteSpace(item.FamilyAndType) &&
                item.FamilyAndType != ElementInfoUtils.GetFamilyAndTypeName(item.oElement, true))
            {
                res.Add(ElementChangeType.ChangedOpeningType);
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
