/*
 * Contract for one detected interference between a cutter and a host, together with the insert
 * placed for it, its analysis outcome, state and required action. Parent and SubElements let
 * results form a tree. The Get methods collect cutters, generating elements, dependent uids and
 * related results from that tree. Cutters, hosts and inserts point back to a result through their
 * SetMaster.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;


namespace FenteTia.CutOpening.Domain.DataStructures.BimElements
{
    public interface IInterferenceResult
    {
        string InternalUid { get; }
        string Uid { get; }
        string Id { get; }
        AnalysisResult AnalysisResult { get; set; }
        ItemState State { get; set; }
        ItemAction RequiredAction { get; set; }
        ICutter Cutter { get; set; }
        IHost Host { get; set; }
        IInsert Insert { get; set; }
        IInterferenceResult Parent { get; set; }
        List<IInterferenceResult> SubElements { get; set; }
        AppliedConfiguration AppliedConfig { get; set; }
        InterferenceResultDto PersistedResult { get; set; }
        List<ICutter> GetAllCutters();
        List<IBimElement> GetAllCuttersAsBim();
        /// <summary>
        /// includeParentIfJoined defaults to true when the argument is omitted.
        /// </summary>
        List<string> GetAllDependentUids(bool includeParentIfJoined = true);
        List<IBimElement> GetGeneratingElements();
        IInterferenceResult GetParent();
        List<IInterferenceResult> GetAll();
        string GetUidByHostAndCutter();
    }
}
