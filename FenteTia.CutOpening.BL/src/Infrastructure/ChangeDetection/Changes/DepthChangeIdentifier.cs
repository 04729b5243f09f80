/*
 * Flags a depth difference on the insert by comparing the depth read from its element parameter
 * with the depth stored in its persisted DTO. The depth parameter accessor is built once per
 * document in the constructor and reused by every Provide call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public class DepthChangeIdentifier : ChangeProviderBase
    {
        public static string UID = "70A2D6B6-D32B-4C0C-89B4-65006FE956C7";        
        
        private readonly IParamInfo _depthParameter;

        DepthChangeIdentifier(DocumentContainer docH) : base(docH)
        {
            _uid = UID;
            // Built once here, so each Provide call reads depth through the same accessor for this
            // document.
            _depthParameter = DepthParamFactory.Construct(docH);                   
        }

        /// <summary>
        /// Returns instance of an depth change provider/identifier.
        /// </summary>
        public static IInterferencePairChangeProvider Create(DocumentContainer docH)
        {
            return new DepthChangeIdentifier(docH);
        }

        /// <summary>
        /// Checks for depth changes of the Insert(Extension cube). This method doesnt check for position and dimension changes 
        /// because they are already checked by CutterPositionChangeIdentifier.
        /// </summary>
        /// <returns>List of changes</returns>
        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var result = new List<AnalysisSubgroup>();
            try
            {
                // check depth
                double depth;
                var depthValue = _depthParameter[item.Insert.E, true, true];
                // The raw value is parsed through its string form. A null value or unparsable text
                // leaves depth at 0, which is then compared like any other reading.
                double.TryParse(depthValue?.ToString(), out depth);

                // For example, a parameter reading of 300 against a stored depth of 250 adds one
                // CutLocationDifferentDepth.
                if (!depth.IsDoublesEqual(item.Insert.ElementDto.Dimensions.Depth))
                {
                    result.Add(AnalysisSubgroup.CutLocationDifferentDepth);
                }
            }
            catch (Exception ex)
            {
                // Nothing is added before the comparison, so a logged exception leaves the
                // returned list empty.
                Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            }
            return result;
        }

    }
}
