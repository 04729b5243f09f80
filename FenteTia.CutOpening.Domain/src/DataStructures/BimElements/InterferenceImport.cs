/*
 * Builds an interference result restored from persisted data for import, with extra lists that
 * start empty for later filling. The only way to create one is the static factory. It copies uid,
 * applied config and state from the DTO, attaches the given host, cutter and insert, and keeps the
 * DTO itself. Then it points each attached part back at the new result.
 */
namespace FenteTia.CutOpening.Domain.DataStructures.BimElements
{
    using System.Collections.Generic;

    using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
    using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
    using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
    using FenteTia.CutOpening.Domain.DTO;

    public class InterferenceImport : InterferenceResultBase, IInterferenceResultImport
    {
        /// <summary>
        ///     Существующий элемент.
        /// </summary>
        public List<IInterferenceResult> Existing { get; set; } = new List<IInterferenceResult>();

        /// <summary>
        /// Starts as an empty list of parameter and value pairs; nothing in this class reads or
        /// fills it.
        /// </summary>
        public List<(BimCore.Models.Parameters.IParamInfo paramInfo, object value)> IdentityDataParametersForUpdate =
            new List<(BimCore.Models.Parameters.IParamInfo paramInfo, object value)>();

        private InterferenceImport()
        {
        }

        /// <summary>
        ///     Создает представление по объекту проемования.
        /// </summary>
        /// <param name="persisted">Персистированный объект.</param>
        /// <param name="insert">Вставка.</param>
        /// <param name="hostElement">Габаритный элемент.</param>
        /// <param name="cuttingElement">Проемуемый элемент.</param>
        /// <returns></returns>
        public static InterferenceImport CreateFromByPersisted(
            InterferenceResultDto persisted,
            IInsert insert,
            IHost hostElement,
            ICutter cuttingElement)
        {
            var result = new InterferenceImport
            {
                Uid = persisted.Uid,
                AppliedConfig = persisted.AppliedConfig,
                State = persisted.State,
                Host = hostElement,
                Cutter = cuttingElement,
                Insert = insert,
                PersistedResult = persisted
            };

            // Any of the three parts may be null, and the null-conditional calls skip those parts
            // instead of throwing. Unlike the new-result factory in InterferenceResult, this one
            // leaves CollectionUid on the parts unchanged.
            result.Host?.SetMaster(result);
            result.Cutter?.SetMaster(result);
            result.Insert?.SetMaster(result);

            return result;
        }
    }
}
