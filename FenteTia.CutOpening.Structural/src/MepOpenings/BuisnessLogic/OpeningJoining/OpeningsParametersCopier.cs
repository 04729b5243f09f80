/*
 * Copies the combined data of a joined opening's sub-pairs onto the joined pair and its element.
 * Offset and depth parameters get the largest value among the sub-pairs. Category and config name
 * come from the first sub-pair, and distinct markings are merged into one sorted, comma-separated
 * value. Export parameters are then written, and a fixed chain of assign and copy helpers fills
 * the remaining element data. The method returns true whenever it reaches its end.
 */
using FenteTia.Common.ValueCopier;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils;
using FenteTia.Utilities;
using FenteTia.Utilities.Comparers;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining
{
    public class OpeningsParametersCopier : IValueCopier<List<ElementPair>, ElementPair>
    {
        private CoBimCoreManager _docH;

        public OpeningsParametersCopier(CoBimCoreManager docH)
        {
            _docH = docH;
        }
        public bool Copy(List<ElementPair> pairs, ElementPair pair)
        {
            var cutOffsetParameter = pair.oElement.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameCutOffset);
            // Taking the maximum lets the joined opening cover the largest sub-opening, so offsets
            // 10 and 25 give 25. An empty list makes Max and pairs[0] throw outside the try block,
            // so pairs must be non-empty.
            var cutOffset = pairs.Max(x => x.CutOffset);
            cutOffsetParameter.SetParameterValue(cutOffset);
            pair.CutOffset = cutOffset;
            var depth = pair.oElement.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameDepthComputed);
            var depthValue = pairs.Max(x => x.Depth);
            depth.SetParameterValue(depthValue);
            var depthOffset = pair.oElement.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameDepthOffset);
            var depthOffsetValue = pairs.Max(x => x.DepthOffset);
            depthOffset.SetParameterValue(depthOffsetValue);
            pair.DepthOffset = depthOffsetValue;
            var cutOffsetTop = pair.oElement.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameAdditionalTopCutOffset);
            var cutOffsetTopOffset = pairs.Max(x => x.AdditionalTopCutOffset);
            cutOffsetTop.SetParameterValue(cutOffsetTopOffset);
            pair.AdditionalTopCutOffset = cutOffsetTopOffset;
            var cutOffsetBottom = pair.oElement.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameAdditionalBottomCutOffset);
            var cutOffsetBottomOffset = pairs.Max(x => x.AdditionalBottomCutOffset);
            cutOffsetBottom.SetParameterValue(cutOffsetBottomOffset);
            pair.AdditionalBottomCutOffset = cutOffsetBottomOffset;

            pair.CuttingElement.CutCategoryName = pairs[0].CuttingElement.CutCategoryName;
            pair.CuttingElement.ExportParameters = pairs.GetCommonExportParameters();
            // Drops repeated markings before sorting; sub-pairs marked "B", "A", "B" produce "A,
            // B".
            List<string> subPMarkigns = new List<string>();
            foreach (var subP in pairs)
            {
                if (subPMarkigns.All(x => x != subP.MarkingValue))
                {
                    subPMarkigns.Add(subP.MarkingValue);
                }
            }
            // If no marking was collected, the pair keeps its existing marking value.
            if (!subPMarkigns.IsNullOrEmptyIList())
            {
                subPMarkigns.Sort(new AlphanumComparatorFast<string>(false));
                pair.MarkingValue = string.Join(", ", subPMarkigns);
            }
            pair.ProcessedByConfigName = pairs[0].ProcessedByConfigName;
            pairs.CollectMepSystemsData(pair);
            pair.DefineElevetionCalculationSystemAndTypeBySubPairs(pairs);
            // Export parameters are written before the helper chain, so those helpers see them on
            // the element.
            CutDocumentManager.WriteParamsToElement(pair.oElement, pair.CuttingElement.ExportParameters);
            // An exception in any helper skips all the helpers after it but does not change the
            // return value.
            try
            {
                pair.AssignShapeValue(_docH.DocH.UiApp);
                pair.AssignMarkingValue(_docH.DocH.UiApp);
                // Regenerates after the shape and marking writes, so the schedule level and
                // elevation steps read an updated model.
                _docH.DocH.RegenerateDocument();
                pair.SetScheduleLevelForOpening(_docH.DocH.UiApp);
                string taskName = string.Empty;
                pair.CalculateElevation(_docH.DocH.UiApp, out taskName, false);
                pair.AssignDateCreated(_docH.DocH.UiApp);
                pair.AssignUserName(_docH.DocH.UiApp);
                pair.AssignShapeValue(_docH.DocH.UiApp);
                pair.AssignHostSharedParameter();
                pair.AssignConfigName(_docH.DocH.UiApp);
                pair.AssignMepSystemDataParameters();
                pair.CopyHostParameters();
                pair.CopyFromHostParameters();
            }
            catch { }
            return true;
        }
    }
}
