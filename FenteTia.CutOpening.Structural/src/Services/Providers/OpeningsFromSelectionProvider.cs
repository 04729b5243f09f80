/*
 * Turns the user's current selection of MEP opening elements into the matching element pairs from
 * a given list, then has the core's BimParser collect elements for those pairs. A selected element
 * matches a pair when its UniqueId equals the pair's GUID. The pair list and the core manager are
 * fixed at construction. If nothing usable is selected, or nothing selected belongs to a pair, an
 * information message box is shown instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using FenteTia.ElementUtils;
using Autodesk.Revit.UI;
using FenteTia.Utilities;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Mui;

namespace FenteTia.CutOpening.Structural.Services.Providers
{
    public class OpeningsFromSelectionProvider : IProvider<List<ElementPair>>
    {
        private CoBimCoreManager _coCore;
        private List<ElementPair> _allPairs;

        public OpeningsFromSelectionProvider(List<ElementPair> allPairs, CoBimCoreManager coCore)
        {
            _coCore = coCore;
            _allPairs = allPairs;
        }

        public List<ElementPair> Provide()
        {
            List<ElementPair> resPairs = null;

            // Only elements in the MEP opening categories are taken; those categories are passed
            // as their ids cast to long.
            List<Element> selectedOpenings = SelectionUtils.GetElementsFromSelection(_coCore.DocH.UiDoc, GlobalParametersOpenings.MepOpeningCategories.Select(bic => (long)bic).ToList(), null);
            if (!CollectionUtils.IsNullOrEmptyIList(selectedOpenings))
            {
                resPairs = _allPairs.FindAll(        x => selectedOpenings.Any(s => s.UniqueId == x.GUID));
                if (!CollectionUtils.IsNullOrEmpty(resPairs))
                {
                    _coCore.BimParser.CollectElementsForElementPairs(resPairs, false);
                }
                else
                {
                    MessageBox.Show(CutOpeningMui.GetString("messageSelectionNotFromCutOpeningElements"),
                        CurrentPackage.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(CutOpeningMui.GetString("messageJoinUnjoinSelection"),
                    CurrentPackage.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }    

            // Null when the selection check failed; otherwise the FindAll result, which is an
            // empty list rather than null when no pair matched.
            return resPairs;
        }
    }
}
