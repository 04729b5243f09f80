/*
 * Collects the outcome of one import request: the request DTO plus three separate lists, for items
 * to import, current items to remove and items to delete from the project. The add methods append
 * with no duplicate check. Contains searches only the import list. The cancel subclass has a null
 * request and empty lists.
 */
namespace FenteTia.CutOpening.Domain.DataStructures.Import
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using FenteTia.CutOpening.Domain.DataStructures.BimElements;
    using FenteTia.CutOpening.Domain.DTO;

    public class ImportRequestResult
    {
        public InsertedItemsExportDto ImportRequest { get; set; }

        public List<IInterferenceResult> CurrentItemsForRemove { get; private set; } =
            new List<IInterferenceResult>();

        /// <summary>
        ///     Итемы для импорта.
        /// </summary>
        public List<IInterferenceResult> Items { get; private set; } = new List<IInterferenceResult>();

        public List<IInterferenceResult> DeleteFromProject { get; private set; } = new List<IInterferenceResult>();

        public ImportRequestResult(InsertedItemsExportDto importRequest)
        {
            ImportRequest = importRequest;
        }

        public void AddImport(IInterferenceResult item)
        {
            Items.Add(item);
        }

        public void AddCurrentItemForRemove(IInterferenceResult item)
        {
            CurrentItemsForRemove.Add(item);
        }

        public void AddItemForDeletion(IInterferenceResult item)
        {
            DeleteFromProject.Add(item);
        }

        /// <summary>
        /// Matches uids ignoring case, so "ab" and "AB" count as the same item.
        /// </summary>
        public bool Contains(InterferenceResultExportDto import)
        {
            return Items.Any(x => x.Uid.Equals(import.Uid, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class CancelSelectionImportResult : ImportRequestResult
    {
        private CancelSelectionImportResult() : base(null)
        {
        }

        /// <summary>
        /// Each read creates a new instance, so two reads return distinct objects.
        /// </summary>
        public static CancelSelectionImportResult CancelResult => new CancelSelectionImportResult();
    }
}
