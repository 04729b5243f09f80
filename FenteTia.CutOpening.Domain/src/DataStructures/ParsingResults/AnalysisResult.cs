namespace FenteTia.CutOpening.Domain.DataStructures.ParsingResults
{
    using System.Collections.Generic;
    using System.Linq;

    using FenteTia.CollectionExtensions;
    using FenteTia.CutOpening.Domain.Enums;

    /// <summary>
    ///     Результат валидации запроса на проемование.
    /// </summary>
    public class AnalysisResult
    {
        /// <summary>
        ///     Категория валидации.
        /// </summary>
        public AnalysisCategory Category { get; set; }

        /// <summary>
        ///     Все под категории.
        /// </summary>
        public List<AnalysisSubgroup> AllSubCategories { get; set; } = new List<AnalysisSubgroup>();

        /// <summary>
        ///     Подкатегория.
        /// </summary>
        public AnalysisSubgroup Subgroup { get; set; }

        /// <summary>
        ///     Сообщение к валиации.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        ///     Валидный запрос.
        /// </summary>
        /// <returns></returns>
        public bool Valid()
        {
            // Only a None category counts as valid; every other category, including created, new
            // and altered openings, makes the result invalid.
            return Category == AnalysisCategory.None;
        }

        /// <summary>
        ///     Инвалидный запрос.
        /// </summary>
        /// <returns></returns>
        public bool Invalid()
        {
            return !Valid();
        }

        /// <summary>
        ///     Удаленный элемент.
        /// </summary>
        /// <returns></returns>
        public bool IsDeleted()
        {
            // Only the DeletedOpening category counts; a result whose subgroup names a missing
            // host or cutter is not treated as deleted.
            return Category == AnalysisCategory.DeletedOpening;
        }

        /// <summary>
        ///     Создает результат вставленного элемента.
        /// </summary>
        /// <returns></returns>
        public static AnalysisResult CreateInserted()
        {
            return new AnalysisResult { Category = AnalysisCategory.CreatedOpening, Subgroup = AnalysisSubgroup.None };
        }

        /// <summary>
        ///     Создает новый результат.
        /// </summary>
        /// <returns></returns>
        public static AnalysisResult CreateNew()
        {
            return new AnalysisResult { Category = AnalysisCategory.NewOpening, Subgroup = AnalysisSubgroup.None };
        }

        /// <summary>
        ///     Создает результат удаления.
        /// </summary>
        /// <returns></returns>
        public static AnalysisResult CreateDeleted()
        {
            return new AnalysisResult { Category = AnalysisCategory.DeletedOpening, Subgroup = AnalysisSubgroup.None };
        }

        /// <summary>
        ///     Результат нового импорта.
        /// </summary>
        /// <returns></returns>
        public static AnalysisResult CreateNewImport()
        {
            return new AnalysisResult { Category = AnalysisCategory.ImportNewOpening, Subgroup = AnalysisSubgroup.None };
        }

        /// <summary>
        ///     Поврежден импорт не найден.
        /// </summary>
        /// <returns></returns>
        public static AnalysisResult CreateInvalidImport()
        {
            return new AnalysisResult
            {
                Category = AnalysisCategory.InvalidImportElement,
                Subgroup = AnalysisSubgroup.IntersectionNotFoundForLocationLine
            };
        }

        /// <summary>
        ///     Создает неожиданное сообщение.
        /// </summary>
        /// <param name="message">Сообщение.</param>
        /// <returns></returns>
        public static AnalysisResult CreateUnexpectedErrorInvalidElement(string message)
        {
            return new AnalysisResult
            {
                Category = AnalysisCategory.InvalidElement,
                Subgroup = AnalysisSubgroup.UnexpectedErrorOccured,
                Message = message
            };
        }

        /// <summary>
        ///     Создает неожидаемую ошибку.
        /// </summary>
        /// <param name="message">Сообщение трейса.</param>
        /// <returns></returns>
        public static AnalysisResult CreateUnexpectedError(string message)
        {
            return new AnalysisResult
            {
                Category = AnalysisCategory.UnexpectedError,
                Subgroup = AnalysisSubgroup.UnexpectedErrorOccured,
                Message = message
            };
        }

        /// <summary>
        ///     Создает результат по изменениям.
        /// </summary>
        /// <param name="changes">Изменения.</param>
        /// <returns></returns>
        public static AnalysisResult CreateByChanges(List<AnalysisSubgroup> changes)
        {
            // An empty change list means the placed opening still matches its host and cutter, so
            // it is reported as inserted.
            if (changes.IsEmpty())
            {
                return CreateInserted();
            }

            // The checks run in priority order: any invalidating change outranks reinsert causes,
            // and those outrank plain alterations, whatever order the list itself has.
            if (changes.Any(change => change == AnalysisSubgroup.OpeningHasCorruptedPersistedInformation))
            {
                return CreateInvalidAltered(changes);
            }

            if (changes.Any(change => change == AnalysisSubgroup.HostPositionChangedInvalid))
            {
                return CreateInvalidAltered(changes);
            }

            if (changes.Any(change => change == AnalysisSubgroup.HostElementNotFound))
            {
                return CreateInvalidAltered(changes);
            }

            if (changes.Any(change => change == AnalysisSubgroup.IntersectionNotFoundForLocationLine))
            {
                return CreateInvalidAltered(changes);
            }

            if (changes.Any(change => change == AnalysisSubgroup.CuttingElementNotFound))
            {
                return CreateInvalidAltered(changes);
            }

            // Host moves that allow reinsertion, or an unjoin, need the opening placed again
            // rather than edited in place.
            if (changes.Any(change => change == AnalysisSubgroup.HostPositionChangedReinsert)
                || changes.Any(change => change == AnalysisSubgroup.Unjoin))
            {
                return CreateReinsertRequired(changes);
            }

            // Every remaining change is one the opening can absorb by being updated.
            return CreateAltered(changes);
        }

        /// <summary>
        ///     Создает результат для измененной валидной импрокки.
        /// </summary>
        /// <param name="subCategories">Под категории.</param>
        /// <returns></returns>
        public static AnalysisResult CreateAltered(List<AnalysisSubgroup> subCategories)
        {
            // The primary subgroup is the first list entry, not the one that chose the category;
            // an empty list makes First throw.
            return new AnalysisResult
            {
                Category = AnalysisCategory.AlteredOpening,
                Subgroup = subCategories.First(),
                AllSubCategories = subCategories
            };
        }

        /// <summary>
        ///     Создает результат для измененной невалидной импрокки.
        /// </summary>
        /// <param name="subCategories">Под категории.</param>
        /// <returns></returns>
        public static AnalysisResult CreateInvalidAltered(List<AnalysisSubgroup> subCategories)
        {
            // The list is stored by reference, so later edits by the caller or RemoveSubCategry
            // show up in both places.
            return new AnalysisResult
            {
                Category = AnalysisCategory.AlteredInvalidOpening,
                Subgroup = subCategories.First(),
                AllSubCategories = subCategories
            };
        }

        /// <summary>
        ///     Создает результат для требуемой перевставки элемента.
        /// </summary>
        /// <param name="subCategories">Под категории.</param>
        /// <returns></returns>
        public static AnalysisResult CreateReinsertRequired(List<AnalysisSubgroup> subCategories)
        {
            return new AnalysisResult
            {
                Category = AnalysisCategory.ReinsertRequired,
                Subgroup = subCategories.First(),
                AllSubCategories = subCategories
            };
        }

        /// <summary>
        ///     Создает результат для невалидной вставки.
        /// </summary>
        /// <returns></returns>
        public static AnalysisResult CreateInvalidCutterDimensions()
        {
            return new AnalysisResult
            {
                Category = AnalysisCategory.InvalidElement,
                Subgroup = AnalysisSubgroup.CouldNotParseCuttingElementGeometry
            };
        }

        /// <summary>
        ///     Создает результат для импорта.
        /// </summary>
        /// <param name="subCategories">Причины изменения.</param>
        /// <returns></returns>
        public static AnalysisResult CreateAlteredImport(List<AnalysisSubgroup> subCategories)
        {
            return new AnalysisResult
            {
                Category = AnalysisCategory.ImportWithChanges,
                Subgroup = subCategories.First(),
                AllSubCategories = subCategories
            };
        }

        /// <summary>
        ///     Создает результат об объединении
        /// </summary>
        /// <returns></returns>
        public static AnalysisResult CreateJoinedImport()
        {
            // No subgroup is set here, so Subgroup keeps its default enum value and
            // AllSubCategories stays empty.
            return new AnalysisResult { Category = AnalysisCategory.ImportIsJoinedOpening };
        }

        /// <summary>
        ///     Создает результат о том, что препарт найден в подэлементе объема.
        /// </summary>
        /// <returns></returns>
        public static AnalysisResult CreateSubItemImport()
        {
            return new AnalysisResult { Category = AnalysisCategory.ImportIsSubItemOpening };
        }

        /// <summary>
        ///     Удаляет под категорию.
        /// </summary>
        /// <param name="subCat"></param>
        public void RemoveSubCategry(AnalysisSubgroup subCat)
        {
            AllSubCategories?.Remove(subCat);
            if (Subgroup == subCat)
            {
                // When the primary subgroup is removed, the next remaining entry takes its place;
                // with none left it falls back to the enum default.
                Subgroup = AllSubCategories?.Count > 0 ? AllSubCategories?.FirstOrDefault() ?? 0 : default;
            }
        }

        /// <summary>
        ///     Создает представление с сообщением, что не удалось проанализировать габарит проемования.
        /// </summary>
        /// <param name="message">Сообщение.</param>
        /// <returns></returns>
        public static AnalysisResult CreateCouldNotParseCuttingGeometry(string message)
        {
            return new AnalysisResult
            {
                Category = AnalysisCategory.InvalidElement,
                Subgroup = AnalysisSubgroup.CouldNotParseCuttingElementGeometry,
                Message = message
            };
        }
    }
}
