/*
 * Reports whether each cutter's stored dimensions still match those parsed from its master
 * element. Provide walks the cutters of an interference result, skips any without an element, and
 * gathers subgroups from CheckCutterDimensions. CheckCutterDimensions asks the master parsing
 * controller for the master's cutter data. Set must be called before Provide because the parser is
 * assigned only there. Create hands back the instance through the setter interface, so callers
 * reach Set first.
 */
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using System.Collections.Generic;
using System.Linq;
using FenteTia.Common.Infrastructure;
using System.Reflection;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public class CutterDimensionChangeIdentifier : ChangeProviderBase, ISetMasterElementParsingController<CutterDimensionChangeIdentifier>
    {
        public static string UID = "A51A5381-3C1C-42C0-A577-3CBB97F32D4A";
        
        private MasterElementParsingController _masterParser;

        private CutterDimensionChangeIdentifier(DocumentContainer docH) : base(docH)
        {
            _uid = UID;
        }

        public static ISetMasterElementParsingController<CutterDimensionChangeIdentifier> Create(DocumentContainer docH)
        {
            return new CutterDimensionChangeIdentifier(docH);
        }

        public CutterDimensionChangeIdentifier Set(MasterElementParsingController masterPatser)
        {
            _masterParser = masterPatser;
            return this;
        }

        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var result = new List<AnalysisSubgroup>();
            // Any exception while walking the cutters is logged with the item, and the subgroups
            // gathered so far are still returned.
            try
            {
                var cutters = item.GetAllCutters();

                foreach (var cutter in cutters)
                {
                    if (cutter.E is null) continue;

                    result.AddRange(CheckCutterDimensions(cutter));
                }
            }
            catch (System.Exception e)
            {
                Logger.WriteLine(MethodBase.GetCurrentMethod(), e, item);
            }


            // Distinct removes repeats, so several cutters that each report
            // ParameterParametersObsolete yield it once.
            return result.Distinct().ToList();
        }

        private List<AnalysisSubgroup> CheckCutterDimensions(ICutter cutter)
        {
            var result = new List<AnalysisSubgroup>();

            var masterCutterData = _masterParser.CutterDimensionsParser.Construct(cutter.GetMaster());

            // When the master data cannot give a valid size, its own analysis subgroup is reported
            // and the size comparison is skipped.
            if (masterCutterData is InvalidCutterSizeInformation invalidData)
            {
                result.Add(invalidData.AnalysisResult.Subgroup);
                return result;
            }

            // The master's dimensions are compared with those stored on the cutter's element DTO.
            // Any size mismatch marks the parameters obsolete.
            if (!masterCutterData.Dimensions.AreEqualBySizes(cutter.ElementDto.Dimensions))
            {
                result.Add(AnalysisSubgroup.ParameterParametersObsolete);
            }

            return result;
        }
    }
}
