/*
 * Flags host changes: a missing host element, a changed family-and-type name, or a UID that
 * differs from the one the persisted DTO gives for its document. A missing element returns
 * ElementRemoved alone. Otherwise each of the two comparisons can add HostTypeIsChanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils.ExtensionMethods;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public class HostChangeIdentifier : ChangeProviderBase
    {
        public static string UID = "16D15CCD-88D1-4419-832E-6A7E38B9B50D";

        HostChangeIdentifier(DocumentContainer docH) : base(docH)
        {
            _uid = UID;
        }
        /// <summary>
        /// Returns instance of an host change provider/identifier.
        /// </summary>
        public static IInterferencePairChangeProvider Create(DocumentContainer docH)
        {
            return new HostChangeIdentifier(docH);
        }

        public override List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            var result = new List<AnalysisSubgroup>();
            try
            {
                // Checked first because both later comparisons read the element.
                if (item.Host.E == null)
                {
                    result.Add(AnalysisSubgroup.ElementRemoved);
                    return result;
                }

                // The != operator on strings compares ordinally and is case-sensitive.
                if (item.Host.E.GetFamilyAndTypeName() != item.Host.ElementDto.FamilyAndType)
                {
                    result.Add(AnalysisSubgroup.HostTypeIsChanged);
                }

                // The DTO's UID is resolved per document through GetUIDByDocument before the
                // comparison.
                if (item.Host.UID != item.Host.ElementDto.GetUIDByDocument())
                {
                    result.Add(AnalysisSubgroup.HostTypeIsChanged);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the caller receives whatever was
                // added before the failure.
                Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            }
            return result;
        }
    }
}
