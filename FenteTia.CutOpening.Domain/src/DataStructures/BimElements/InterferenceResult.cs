/*
 * Creates interference results that link a host, an optional cutter and an optional insert. There
 * are three factories: a new host and cutter pair, a host alone with a random uid, or a restore
 * from a persisted DTO. Each factory sets the parts and then calls SetMaster on them, so each part
 * refers back to the result. The two new-result factories also write the result uid into each
 * part's CollectionUid.
 */
namespace FenteTia.CutOpening.Domain.DataStructures.BimElements
{
    using System;

    using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
    using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
    using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
    using FenteTia.CutOpening.Domain.DTO;

    public class InterferenceResult : InterferenceResultBase
    {
        private InterferenceResult()
        {
        }

        public static InterferenceResult CreateNewInterferenceResult(IHost host, ICutter cutter)
        {
            // Both arguments are dereferenced without null checks, so both must be non-null; the
            // uid comes from their UIDs rather than being random.
            var result = new InterferenceResult { Uid = CreateUidByHostAndCutter(host, cutter) };
            result.Host = host;
            result.Cutter = cutter;
            result.Host.SetMaster(result);
            result.Host.CollectionUid = result.Uid;
            result.Cutter.SetMaster(result);
            result.Cutter.CollectionUid = result.Uid;
            return result;
        }

        /// <summary>
        /// Joins the two UIDs with a plus sign, so UIDs "A" and "B" give "A+B".
        /// </summary>
        public static string CreateUidByHostAndCutter(IHostBase host, ICutter cutter) => $"{host.UID}+{cutter.UID}";

        /// <summary>
        ///     Создает пустое пересечение.
        /// </summary>
        /// <param name="host">Хост.</param>
        /// <returns></returns>
        public static InterferenceResult CreateEmptyByHostForJoined(IHost host)
        {
            // A random GUID is used because there is no cutter to derive a uid from; Cutter and
            // Insert stay unset.
            var result = new InterferenceResult { Uid = Guid.NewGuid().ToString() };
            result.Host = host;
            result.Host.SetMaster(result);
            result.Host.CollectionUid = result.Uid;

            return result;
        }

        /// <summary>
        ///     Создает новый объект по персистированному объекту.
        /// </summary>
        /// <param name="persisted">Персисед объект.</param>
        /// <param name="insert">Вставка.</param>
        /// <param name="hostElement">Габаритный элемент.</param>
        /// <param name="cuttingElement">Проемуемый элемент.</param>
        /// <returns></returns>
        public static InterferenceResult CreateFromByPersisted(
            InterferenceResultDto persisted,
            IInsert insert,
            IHost hostElement,
            ICutter cuttingElement)
        {
            var result = new InterferenceResult();
            result.AppliedConfig = persisted.AppliedConfig;
            result.State = persisted.State;
            result.Uid = persisted.Uid;
            result.Host = hostElement;
            result.Cutter = cuttingElement;
            result.Insert = insert;
            result.PersistedResult = persisted;

            // Unlike the two new-result factories, this one accepts null parts and does not set
            // CollectionUid; the uid comes from the DTO.
            result.Host?.SetMaster(result);
            result.Cutter?.SetMaster(result);
            result.Insert?.SetMaster(result);
            return result;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Uid.GetHashCode();
        }
    }
}
