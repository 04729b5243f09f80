/*
 * Flags how the cutters of an interference item differ from their persisted DTOs, after first
 * checking whether the cutting geometry still meets the host. Create returns the object typed only
 * as the first setter interface, so a caller must Set the master element parsing controller and
 * then the solid intersection parser before it can reach the provider itself. Provide relies on
 * both of them. Provide asks the intersection parser for a status and returns a single subgroup
 * for no intersection or partial intersection. Otherwise each cutter is checked for an invalid
 * size and then for position drift, and the collected subgroups are de-duplicated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    /// <summary>
    /// Provides changes for Insert(Extension Cube/Cylinder) intersected by solid(slanted duct/pipe)
    /// </summary>
    public class CutterPositionChangeIdentifier : ChangeProviderBase, ISetMasterElementParsingController<ISetSolidIntersectionParsingController<CutterPositionChangeIdentifier>>, ISetSolidIntersectionParsingController<CutterPositionChangeIdentifier>
    {
        public static string UID = "3F96B9BF-90E4-4A69-BD24-98B5BC4315A7";

        private MasterElementParsingController _masterParser;
        private SolidSolidIntersectionParser _intersectionParser;

        /// <summary>
        /// Private constructor, so instances come only from Create, whose return type fixes the
        /// order of the setters.
        /// </summary>
        CutterPositionChangeIdentifier(DocumentContainer docH) : base(docH)
        {
            _uid = UID;
        }

        /// <summary>
        /// Returns instance of an cutter position change provider/identifier.
        /// </summary>
        public static ISetMasterElementParsingController<ISetSolidIntersectionParsingController<CutterPositionChangeIdentifier>> Create(DocumentContainer docH)
        {
            return new CutterPositionChangeIdentifier(docH);
        }

        /// <summary>
        /// First builder step. It stores the master parser, whose DocH and CutterDimensionsParser
        /// are read later, and returns this typed as the setter for the intersection parser.
        /// </summary>
        public ISetSolidIntersectionParsingController<CutterPositionChangeIdentifier> Set(MasterElementParsingController masterPatser)
        {
            _masterParser = masterPatser;
            return this;
        }

        /// <summary>
        /// Final builder step. It returns the concrete provider, which is now ready for Provide.
        /// </summary>
        public CutterPositionChangeIdentifier Set(SolidSolidIntersectionParser intersectionParser)
        {
            _intersectionParser = intersectionParser;
            return this;
        }

        /// <summary>
        /// Any exception is logged and an empty list is returned, since result is only replaced
        /// once CheckCuttersPositions completes. This includes the case where Provide is called
        /// before both setters have run.
        /// </summary>
        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var result = new List<AnalysisSubgroup>();
            try
            {
                var status = _intersectionParser.IsCuttingElementIntersecting(item, _masterParser.DocH);
                if (status == IntersectionStatus.NoIntersection)
                {
                    return new List<AnalysisSubgroup> { AnalysisSubgroup.HostIsNotIntersected };
                }
                else if (status == IntersectionStatus.Partial)
                {
                    return new List<AnalysisSubgroup> { AnalysisSubgroup.HostIsPartialyIntersected };
                }
                 // Any status other than the two handled above falls through to the per-cutter
                 // checks.
                 result = CheckCuttersPositions(item);
            }
            catch (Exception ex)
            {
                Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            }
            // Distinct collapses repeats. For example, two cutters that both report
            // CutLocationDataNotEqual give one entry.
            return result.Distinct().ToList();
        }

        List<AnalysisSubgroup> CheckCuttersPositions(IInterferenceResult item)
        {
            var result = new List<AnalysisSubgroup>();
            // Cutters whose element E is null are skipped and contribute nothing.
            foreach (var cutter in item.GetAllCutters())
            {
                if (cutter.E == null)
                {
                    continue;
                }
                var analysisSubgroup = CheckCutterPosition(cutter);
                // Unset means no change for this cutter, and it is never added to the result.
                if (analysisSubgroup != AnalysisSubgroup.Unset)
                {
                    result.Add(analysisSubgroup);
                }
            }
            return result;
        }

        private AnalysisSubgroup CheckCutterPosition(ICutter cutter)
        {
            // dimension related
            var invalidSizeInfo = _masterParser.CutterDimensionsParser.Construct(cutter.GetMaster()) as InvalidCutterSizeInformation;

            // The dimensions parser builds information from the cutter's master. Only when that
            // object is an InvalidCutterSizeInformation does its stored subgroup win, and the
            // position check is skipped.
            if (invalidSizeInfo != null)
            {
                return invalidSizeInfo.AnalysisResult.Subgroup;
            }

           // The cutter's current position info is compared with the persisted DTO's, passing the
           // flag from CheckSizeVectorsInAnyDirection.
           if (!cutter.PositionInfo.AreEqual(cutter.ElementDto.PositionInfo, CheckSizeVectorsInAnyDirection(cutter)))
            {
                return AnalysisSubgroup.CutLocationDataNotEqual;
            }

           return AnalysisSubgroup.Unset;
        }

        private bool CheckSizeVectorsInAnyDirection(ICutter cutter)
        {
            // True when the element passes IsFabricationPartCo or IsMepAccessoryCo. Every other
            // cutter gets false.
            return cutter.E.IsFabricationPartCo() || cutter.E.IsMepAccessoryCo();
        }
    }
}
