using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.BL.Infrastructure
{
    // ProcessIsSubItem, missing from the importer's file: the imported crossing is one member of an existing joined
    // opening. As in ProcessIsAnySubBothWays, the member becomes the new item's existing one, the other members are
    // kept as modified, and the joined opening is queued for deletion and for removal.
    public partial class OpeningsImporter
    {
        private void ProcessIsSubItem(InterferenceResultExportDto import, IInterferenceResult parent)
        {
            var newItem = _fromDtoConverter.ConvertExportInterferenceResultDto(import);
            newItem.AnalysisResult = AnalysisResult.CreateSubItemImport();
            newItem.Existing.AddRange(parent.SubElements.FindAll(x => x.Uid == import.Uid));
            _lastImportResult.AddImport(newItem);

            foreach (var other in parent.SubElements.FindAll(x => x.Uid != import.Uid))
            {
                other.RequiredAction = ItemAction.ImportWasModified;
                other.AnalysisResult = AnalysisResult.CreateSubItemImport();
                other.AnalysisResult.Subgroup = AnalysisSubgroup.ShouldBeModified;
                _lastImportResult.AddImport(other);
            }

            _lastImportResult.AddItemForDeletion(parent);
            _lastImportResult.AddCurrentItemForRemove(parent);
        }
    }
}
