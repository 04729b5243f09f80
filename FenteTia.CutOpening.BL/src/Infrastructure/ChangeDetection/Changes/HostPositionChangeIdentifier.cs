/*
 * Decides whether a host element has moved by comparing the curve of its current bounding-box
 * outline with the persisted outline line. When settings ask for it, a move is classified by
 * whether the cutting elements still intersect. Create returns the object typed as the first
 * setter interface, so the master parser and then the intersection parser must be set before
 * Provide can be reached. A missing host element gives ElementRemoved, a missing outline on either
 * side gives an empty list, and an unmoved host also gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementExtentions;
using FenteTia.Geometry.Extensions;
using Autodesk.Revit.DB;
using FenteTia.Geometry;
using FenteTia.Geometry.Bounding;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    /// <summary>
    /// Provides changes for Host(Pipe/Duct/Cable Tray) and Insert(Opening Type H/W)
    /// </summary>
    public class HostPositionChangeIdentifier : ChangeProviderBase, ISetMasterElementParsingController<ISetSolidIntersectionParsingController<HostPositionChangeIdentifier>>, ISetSolidIntersectionParsingController<HostPositionChangeIdentifier>
    {
        public static string UID = "8A6F4397-CAB9-443E-B9EE-C4C94D529F54";

        private MasterElementParsingController _masterParser;
        /// <summary>
        /// Never null, because a default MainSettingsVM replaces a null argument, so
        /// CheckCuttingElementsPresence can always be read.
        /// </summary>
        private readonly MainSettingsVM _mainSetting;
        private SolidSolidIntersectionParser _intersectionParser;

        HostPositionChangeIdentifier(DocumentContainer docH, MainSettingsVM mainSettings) : base(docH)
        {
            _uid = UID;
            _mainSetting = mainSettings ?? new MainSettingsVM();
        }

        /// <summary>
        /// Returns instance of an host position change provider/identifier.
        /// </summary>
        public static ISetMasterElementParsingController<ISetSolidIntersectionParsingController<HostPositionChangeIdentifier>>
                Create(DocumentContainer docH, MainSettingsVM mainSettings)
        {
            return new HostPositionChangeIdentifier(docH, mainSettings);
        }

        /// <summary>
        /// First builder step. It returns this typed as the setter for the intersection parser.
        /// </summary>
        public ISetSolidIntersectionParsingController<HostPositionChangeIdentifier> Set(MasterElementParsingController masterPatser)
        {
            _masterParser = masterPatser;
            return this;
        }

        /// <summary>
        /// Final builder step. It returns the concrete provider, which is now ready for Provide.
        /// </summary>
        public HostPositionChangeIdentifier Set(SolidSolidIntersectionParser intersectionParser)
        {
            _intersectionParser = intersectionParser;
            return this;
        }

        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var result = new List<AnalysisSubgroup>();
            try
            {
                // Checked before any geometry access, since both the outline and the log messages
                // read the element.
                if (item.Host.E == null)
                {
                    result.Add(AnalysisSubgroup.ElementRemoved);
                    return result;
                }

                // The current outline comes from the live element, while the persisted one is
                // turned into a geometry line from the DTO's stored outline.
                var hostOutline = item.Host.E.GetBoundingBoxOutline();
                var persistedHostOutline = item.Host.ElementDto.BoundingOutline.BoundingOutline.GetGeometryLine();

                // A null on either side is logged for that side and handled as no change,
                // returning the empty list.
                if (hostOutline == null || persistedHostOutline == null)
                {
                    if (hostOutline == null)
                    {
                        Logger.WriteLine($"Could not get outline for host element with ID {item.Host.E.Id.IntOrLong()}");
                    }
                    if (persistedHostOutline == null)
                    {
                        Logger.WriteLine($"Could not get persisted outline for host element with ID {item.Host.E.Id.IntOrLong()}");
                    }
                    return result;
                }

                // If the current outline curve and the persisted line are equal by
                // AreEqualInAnyDirection, nothing is added.
                if (!hostOutline.GetCurve().AreEqualInAnyDirection(persistedHostOutline))
                {
                    // With the presence check turned off, any move is reported as HostHasBeenMoved
                    // without consulting the intersection parser.
                    if (!_mainSetting.CheckCuttingElementsPresence)
                    {
                        result.Add(AnalysisSubgroup.HostHasBeenMoved);
                        return result;
                    }

                    // The parser is called with the item only. Each listed status maps to one
                    // subgroup, for example Partial gives HostIsPartialyIntersected, and any
                    // status not listed adds nothing.
                    var status = _intersectionParser.IsCuttingElementIntersecting(item);
                    switch (status)
                    {
                        case IntersectionStatus.Ok:
                            result.Add(AnalysisSubgroup.HostHasBeenMoved);
                            break;
                        case IntersectionStatus.Partial:
                            result.Add(AnalysisSubgroup.HostIsPartialyIntersected);
                            break;
                        case IntersectionStatus.NoIntersection:
                            result.Add(AnalysisSubgroup.HostIsNotIntersected);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every add is the last step before leaving the try block, so a logged failure
                // always returns an empty list.
                Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            }
            return result;
        }

    }
}
