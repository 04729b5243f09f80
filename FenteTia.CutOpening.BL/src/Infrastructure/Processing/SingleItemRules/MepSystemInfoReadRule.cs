/*
 * Reads MEP system data from the cutting element into a MepSystemInformation object stored on
 * item.Cutter.SystemInfo. MepSystemInfoSetRule later collects that object from every cutter. Init
 * is static and can be used on its own.
 */
using FenteTia.Common.Processing.SingleItem;
using FenteTia.MepUtils;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.LoggingUtility;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class MepSystemInfoReadRule : IInterferenceItemProcessing
{
    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            // A null result from Init replaces any earlier SystemInfo on the cutter.
            item.Cutter.SystemInfo = Init(item.Cutter.E);
        }
        catch (Exception ex)
        {
            Logger.WriteLine(ex);
            item.AnalysisResult = AnalysisResult.CreateUnexpectedError(ex.ToString());
        }

        return item;
    }

    public static MepSystemInformation Init(Element e)
    {
        // Null or non-MEP elements give null, which the set rule skips.
        if (e == null || !e.IsMepElementCo())
        {
            return null;
        }

        var mepSystemInformation = new MepSystemInformation();

        mepSystemInformation.SystemClassification = e.GetSystemClassification();

        mepSystemInformation.SystemName = e.GetSystemName();

        Element mepSystemType = e.GetSystemType();
        // Elements without a system type leave SystemTypeName and SystemTypeUid unset, while the
        // other fields are still filled.
        if (mepSystemType != null)
        {
            mepSystemInformation.SystemTypeName = mepSystemType.Name;
            mepSystemInformation.SystemTypeUid = mepSystemType.UniqueId;
        }

        mepSystemInformation.ServiceType = e.GetServiceType();

        return mepSystemInformation;
    }
}
