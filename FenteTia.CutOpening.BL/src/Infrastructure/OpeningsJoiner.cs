/*
 * Joins openings that sit on the same host into one rectangular opening in a Revit document. Init
 * and four Set calls configure the joiner in a fixed order: master parser, DTO converter, symbol
 * library controller, then insertion rule; Using can then add a post-processing step.
 * AutoJoinByConfig groups auto-join candidates by host, finds clusters whose solids intersect, and
 * replaces each cluster in the caller's list with the result of CreateJoined. JoinManually passes
 * each host group straight to CreateJoined. CreateJoined merges the parameters of the sources,
 * computes insertion data from their solids, and places the new instance inside a sub-transaction
 * that is rolled back when the calculation fails. Items given through SetAdditionalItems are used
 * by the next AutoJoinByConfig or JoinManually call, and both calls clear them when they finish
 * normally.
 */
using Autodesk.Revit.DB;

using FenteTia.BimCore.Models.BimElement;
using FenteTia.CollectionExtensions;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;
using FenteTia.CutOpening.BL.Infrastructure.OpeningSymbols;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.ElementExtentions.DocumentExt;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.LoggingUtility;
using FenteTia.Utilities.Comparers;

using FenteTia.CutOpening.Mui;

namespace FenteTia.CutOpening.BL.Infrastructure;

/// <summary>
/// Each interface in this chain exposes one setter, and that setter returns this typed as the next
/// interface. As a result the Init call and the four Set calls can only be written in order, and an
/// OpeningsJoiner is reached only after the insertion rule is set.
/// </summary>
public class OpeningsJoiner : ISetMasterElementParsingController<
                                 ISetToDtoConverter<
                                     ISetSymbolsController<
                                         ISetInsertionParsingRule<OpeningsJoiner>>>>,
                              ISetToDtoConverter<
                                     ISetSymbolsController<
                                         ISetInsertionParsingRule<OpeningsJoiner>>>,
                              ISetSymbolsController<
                                  ISetInsertionParsingRule<OpeningsJoiner>>,
                              ISetInsertionParsingRule<OpeningsJoiner>
{
    /// <summary>
    /// Supplies the sub-transactions used by CreateJoined and the current project document info
    /// given to every new joined insert.
    /// </summary>
    private readonly FenteTia.ElementExtentions.DocumentContainer _docH;
    /// <summary>
    /// Only its DimensionsSetter is used, in CreateJoined. If this field is unset, the null access
    /// is caught there, logged, and the join yields null.
    /// </summary>
    private FenteTia.CutOpening.BL.Controllers.MasterElementParsingController _masterParser;

    public IProgressReportService ProgressReportService
    {
        get => _progressReportService;
        set => _progressReportService = value;
    }

    /// <summary>
    /// Starts as the empty reporter, but the public setter accepts null, so every progress call
    /// uses ?.
    /// </summary>
    private IProgressReportService _progressReportService = EmptyProgressReporter.Empty;
    /// <summary>
    /// Starts as DoNothing.Empty, so CreateJoined can call Process unconditionally until Using
    /// replaces it.
    /// </summary>
    private FenteTia.CutOpening.BL.Infrastructure.Processing.IInterferenceItemProcessing _processing = DoNothing.Empty;

    private OpeningSymbolsLibraryController _openingSymbolController;
    /// <summary>
    /// Builds the insertion data from the merged solid item, both in CreateJoined and in
    /// CalculateJoinedForItems.
    /// </summary>
    private IInsertionDataParsingRule _insertionDataParsingRule;

    /// <summary>
    /// Extra items from outside the current list that can be joined on the same host. The list
    /// reference is stored as given and reset to null at the end of each join call.
    /// </summary>
    private List<IInterferenceResult> _additionalItems;

    ///<summary>
    /// Для того чтобы после объединения или отражения отверстий в гипсокартоне узнать его исходный тип
    ///</summary>
    private ClashToDtoConverter _toDtoConverter;

    /// <summary>
    /// Orders the markings of the source openings before they are joined into the marking of the
    /// combined opening.
    /// </summary>
    private readonly AlphanumComparatorFast<string> _namesSorter;


    ///<summary>
    ///Основной конструктор нового объединителя. 
    ///</summary>
    private OpeningsJoiner(FenteTia.ElementExtentions.DocumentContainer docH)
    {
        _docH = docH;
        _namesSorter = new AlphanumComparatorFast<string>(false);
    }


    ///<summary>
    ///Создание объединителя для последующего создания через интерфейсные методы 
    ///</summary>
    public static ISetMasterElementParsingController<
               ISetToDtoConverter<
                   ISetSymbolsController<
                       ISetInsertionParsingRule<OpeningsJoiner>>>>
           Init(FenteTia.ElementExtentions.DocumentContainer docH)
    {
        // Only the first chain interface is returned, so callers have to continue through the Set
        // sequence.
        return new OpeningsJoiner(docH);

    }

    ///<summary>
    /// Задаёт основной парсер для генерации результатов
    ///</summary>
    public ISetToDtoConverter<
               ISetSymbolsController<
                   ISetInsertionParsingRule<OpeningsJoiner>>>
           Set(FenteTia.CutOpening.BL.Controllers.MasterElementParsingController masterParser)
    {
        _masterParser = masterParser;
        // Returning this as the next interface forces the converter to be set next.
        return this;
    }


    ///<summary>
    /// Задаёт конвертер в dto для получения исходных типов и ведения истории объединений
    ///</summary>
    public ISetSymbolsController<
               ISetInsertionParsingRule<OpeningsJoiner>>
           Set(FenteTia.CutOpening.BL.ExtensibleStorageSchema.ClashToDtoConverter converter)
    {
        _toDtoConverter = converter;
        // The converter is used in CollectSubElements to store DTOs of the original openings on
        // the joined result.
        return this;
    }

    ///<summary>
    /// Задаёт контроллер библиотеки семейств, из которой будут браться основные и дополнительные семейства, 
    /// необходимые для создания отверстий
    ///</summary>
    public ISetInsertionParsingRule<OpeningsJoiner>
           Set(OpeningSymbolsLibraryController openingSymbolController)
    {
        _openingSymbolController = openingSymbolController;
        // The controller is consulted only when no source opening already carries a rectangular
        // family instance.
        return this;
    }


    ///<summary>
    /// Задаёт правило выбора основной и дополнительной глубины заделки отверстий
    ///</summary>
    public OpeningsJoiner Set(IInsertionDataParsingRule insertionDataParsingRule)
    {
        _insertionDataParsingRule = insertionDataParsingRule;
        return this;
    }


    ///<summary>
    /// Дополнительные действия по завершение объединения отверстий
    ///</summary>
    public OpeningsJoiner Using(IInterferenceItemProcessing processing)
    {
        // This method is not part of the chain interfaces, so it can only be called on the fully
        // configured joiner.
        _processing = processing;
        return this;
    }


    ///<summary>
    /// Метод для добавления в контроллер дополнительных элементов, которые нужно будет 
    /// учесть при завершении последующих операций объединения
    ///</summary>
    ///<remarks>
    /// Данный метод используется в процессе обработки большого количества элементов
    /// в случае, когда теоретически могут быть чужие объединения 
    ///</remarks>
    public void SetAdditionalItems(List<IInterferenceResult> items)
    {
        // The list itself is kept, not a copy. Later changes the caller makes to it before the
        // next join are seen here.
        _additionalItems = items;
    }


    ///<summary>
    /// Выполнение объединения по данным из конфигурации
    ///</summary>
    public List<IInterferenceResult> AutoJoinByConfig(List<IInterferenceResult> items)
    {
        try
        {
            // Only auto-join items can start a cluster. Other items on the same host can still be
            // drawn in as neighbours through searchRemainingOpenings. With no candidates at all,
            // the list is returned untouched.
            var candidates = items.FindAll(x => x.Insert.AutoJoin);
            if (candidates.IsEmpty())
            {
                return items;
            }

            _progressReportService?.Reset();
            _progressReportService?.SetStatus(CutOpeningMui.GetString("messageAutoJoiningOpenings"));
            _progressReportService?.ProgressMarque();

            // Openings are joined only within one host, so clustering is done separately for each
            // host UID.
            var groups = candidates.GroupBy(x => x.Host.UID).ToList();

            int count = groups.Count;
            _progressReportService?.ProgressInit(count);
            int i = 0;
            string msg = CutOpeningMui.GetString("messageProcessingElements");

            foreach (var gr in groups)
            {
                i++;
                _progressReportService?.SetComment(string.Format(msg, i, count));
                _progressReportService?.ProgressNext();

                var groupItems = gr.ToList();
                // The neighbour pool is every item on this host, including non-auto-join ones,
                // plus additional items on the same host. The group's own candidates are removed
                // from it just below.
                var searchRemainingOpenings = items.FindAll(x => x.Host.UID == gr.Key);

                if (_additionalItems.IsNotEmpty())
                {
                    searchRemainingOpenings
                       .AddRange(_additionalItems.FindAll(x => x.Host.UID == gr.Key));
                }

                searchRemainingOpenings
                   .RemoveAll(x => groupItems.Any(gI => gI.Uid == x.Uid));

                // A lone candidate with no neighbours has nothing to join with, so the host is
                // skipped without computing any solids.
                if (groupItems.Count == 1 && 
                    searchRemainingOpenings.Count == 0)
                {
                    continue;
                }

                List<List<IInterferenceResult>> results =
                    CollectIntersectingItems(groupItems, searchRemainingOpenings);

                if (results.IsEmpty())
                {
                    continue;
                }

                foreach (var result in results)
                {
                    // Null means the cluster could not be joined: no symbol, no insertion data, or
                    // a caught exception. Its sources then stay in the list.
                    var joined =
                        CreateJoined(result,
                            ItemState.Joined);

                    if (joined is null)
                    {
                        continue;
                    }

                    // The list is changed in place. The sources of the joined result are removed
                    // and the result is appended. The caller gets back the same list instance it
                    // passed in.
                    items
                       .RemoveAll(x => joined.AreEqualOrSubElement(x));

                    items.Add(joined);
                }
            }
        }
        catch (Exception e)
        {
            // After a failure the list is returned as far as it got, with clusters processed
            // before the exception already replaced.
            Logger.WriteLine("Join Openings failed", e);
        }

        // Reached after both success and failure, so additional items never carry over to a later
        // call.
        _additionalItems = null;

        return items;
    }


    /// <summary>
    /// Builds clusters in two steps. First, a candidate gathers every candidate or neighbour whose
    /// base solid meets its search solid. Then the cluster grows transitively, but only through the
    /// remaining candidates. Example: candidates A, B, C and neighbour N. If A's search solid hits
    /// N, the cluster starts as [A, N]. If B's search solid then hits N, B is added, and C is
    /// tested again against [A, N, B].
    /// </summary>
    private List<List<IInterferenceResult>> CollectIntersectingItems(List<IInterferenceResult> items,
        List<IInterferenceResult> remaining)

    {
        // Also stores solids on each insert. Items whose rectangular solid cannot be built drop
        // out here.
        List<IInterferenceResult> groupItems =
            CollectSolidsForLookupClashingOpenings(items);

        if (groupItems.IsEmpty())
        {
            return new List<List<IInterferenceResult>>();
        }

        var itemsNotClashing = CollectSolidsForLookupClashingOpenings(remaining);

        if (groupItems.Count == 1 &&
            itemsNotClashing.Count == 0)
        {
            return new List<List<IInterferenceResult>>();
        }

        var searchListItems = groupItems.ToList();
        searchListItems.AddRange(itemsNotClashing);

        List<string> alreadyTaken = new List<string>();

        List<List<IInterferenceResult>> results = new List<List<IInterferenceResult>>();

        foreach (var item in groupItems)
        {
            // A candidate already placed in an earlier cluster does not start a new one.
            if (alreadyTaken.Any(uid => uid == item.Uid))
            {
                continue;
            }

            // Intersection is tested from the item's enlarged search solid to the other item's
            // base solid, and any non-null boolean result counts as a hit. Items taken by earlier
            // clusters are excluded.
            List<IInterferenceResult> nextItems =

                searchListItems.FindAll(x =>
                    item.Uid != x.Uid &&
                    alreadyTaken.All(uid => uid != x.Uid) &&
                    (item.Insert.GetSearchSolid()
                        .ExecuteBooleanOperation(x.Insert.GetSolid(), BooleanOperationsType.Intersect) is not null));

            if (nextItems.IsEmpty())
            {
                continue;
            }

            var current = new List<IInterferenceResult>();
            current.Add(item);
            current.AddRange(nextItems);

            // Growth uses only candidates of this group that are not yet in the cluster.
            // Neighbours from the remaining pool are added only through a candidate's direct hit
            // above.
            SearchForMoreByGroup(current,
                groupItems.FindAll(x => current.All(gr => gr.Uid != x.Uid)));

            // Marks every member as taken, including neighbours, so later candidates cannot claim
            // them again.
            alreadyTaken.AddRange(current.Select(x => x.Uid).ToList());

            results.Add(current);
        }

        return results;
    }

    /// <summary>
    /// Adds items to group in place and removes them from remaining. Each item is tested by its own
    /// search solid against the base solids of the current members.
    /// </summary>
    private void SearchForMoreByGroup(List<IInterferenceResult> group,
        List<IInterferenceResult> remaining)
    {
        if (remaining.IsEmpty())
        {
            return;
        }

        for (int i = 0; i < remaining.Count; i++)
        {
            var item = remaining[i];

            if (group.Any(x => item.Insert.GetSearchSolid()
                                  .ExecuteBooleanOperation(x.Insert.GetSolid(),
                                       BooleanOperationsType.Intersect) is not null))
            {
                group.Add(item);
                remaining.RemoveAt(i);
                // Setting i to -1 restarts the scan at index 0, because a newly added member can
                // make an earlier rejected item intersect. Example: in [P, Q], P touches only Q. P
                // is rejected, Q is added, and on the rescan P is accepted. Every restart removes
                // one item, so the loop ends.
                i = -1;
            }
        }
    }


    ///<summary>
    /// Выполнение ручного объединения отверстий из списка
    ///</summary>
    ///<remarks>
    /// Данный метод выполняется только по списку отверстий, переданных через параметры
    ///</remarks>
    public void JoinManually(List<IInterferenceResult> items)
    {
        try
        {
            var groups = items.GroupBy(x => x.Host.UID).ToList();

            // If no host has two or more of the given items, there is nothing to join and the
            // method returns early.
            if (!groups.Any(x => x.Count() > 1))
            {
                Logger.WriteLine("Join Openings - no items on same host");
                return;
            }

            foreach (var gr in groups)
            {
                // Computes base and search solids for the group. Items without a solid are left
                // out.
                var itemsForJoin = CollectSolidsForLookupClashingOpenings(gr.ToList());

                // Additional items on the same host that are not already in the group. A null
                // additional list gives an empty list.
                List<IInterferenceResult> clasingItems =
                    _additionalItems
                       ?.FindAll(x => x.Host.UID == gr.Key &&
                                      itemsForJoin.All(item => item.Uid != x.Uid))
                    ?? new List<IInterferenceResult>();

                if (clasingItems.IsNotEmpty())
                {
                    // The combined bounding outline of the group's elements acts as a coarse
                    // filter before any solids are built for the extra items.
                    var searchOutline = BoundingBoxUtils.GetOutline(
                        itemsForJoin.Select(x => x.Insert.E).ToList());

                    // An extra item is kept if its outline is inside the search outline or
                    // intersects it. The same tolerance of 0.03 is passed to both checks.
                    clasingItems = clasingItems.FindAll(x =>
                        searchOutline.ContainsOtherOutline(
                            BoundingBoxUtils.GetOutline(x.Insert.E), 0.03) ||
                        searchOutline.Intersects(
                            BoundingBoxUtils.GetOutline(x.Insert.E), 0.03));

                    itemsForJoin.AddRange(CollectSolidsForLookupClashingOpenings(clasingItems));
                }

                // The returned result is not kept. The opening exists only in the document and
                // through the processing step. A host group that ends up with one item yields
                // nothing.
                CreateJoined(itemsForJoin, ItemState.Manual);
            }
        }
        catch (Exception e)
        {
            Logger.WriteLine("Join Openings", e);
        }

        _additionalItems = null;
    }


    ///<summary>
    /// Создание объединённого отверстия 
    ///</summary>
    public IInterferenceResult CreateJoined(List<IInterferenceResult> group,
        ItemState state)
    {
        // For callers that do not need the insertion data.
        return CreateJoined(group, state, out _);
    }


    ///<summary>
    /// Создание объединённого отверстия с выдачей исходных данных глубинного объединения
    ///</summary>
    public IInterferenceResult CreateJoined(List<IInterferenceResult> group,
        ItemState state,
        out InsertionParsingResult insertionData)
    {
        insertionData = null;
        bool subTransactionPending = false;

        try
        {
            // At least two openings are needed. Smaller groups return null before anything is
            // changed in the document.
            if (group.IsEmpty() ||
                group.Count == 1)
            {
                return null;
            }

            // The symbol is resolved before the sub-transaction starts, so a missing symbol leaves
            // the document untouched.
            var symbol = GetRectangularSymbolForJoin(group);

            if (symbol is null)
            {
                return null;
            }

            // The merged result is built from the original group before its solids are recomputed.
            // This also writes DTOs onto the source openings.
            var resultMaster = CreateJoinedInterferenceResult(@group);

            // The returned flag shows whether a sub-transaction was opened. subTransactionPending
            // mirrors it, so the catch block rolls back only work that is still open.
            var groupTransactionStarted = 
                _docH.StartSubTransaction(null);
            subTransactionPending = groupTransactionStarted;

            // Solids are recomputed without tolerance or config offsets for the size calculation.
            // Sources whose solid fails are left out of the calculation but stay in SubElements.
            // If none remain, the group[0] access in the merge throws, and the catch block rolls
            // back.
            @group =
                CollectSolidsForInsertionCalculation(@group);

            insertionData =
                _insertionDataParsingRule.Construct(MergeToOneForJoinCalculation(@group));

            if (insertionData is null)
            {
                _docH.RollBackSubTransaction(true);
                return null;
            }

            // Places the new family instance of the chosen symbol from the computed insertion
            // data.
            var insert =
                resultMaster.InsertOpening(_docH, insertionData, symbol);

            _masterParser.DimensionsSetter.SetDimensions(resultMaster, insertionData, insert);

            resultMaster.Insert.SetBimElement(
                ElementAndDocInstance.Create(insert,
                    new DocumentInfo(_docH.CurrentProjectDocument)));

            if (groupTransactionStarted)
            {
                _docH.CommitSubTransaction(false, false);
            }
            // Cleared after the commit, so an exception in the steps below does not try to roll
            // back committed work.
            subTransactionPending = false;

            // Clears the element reference on each sub-element's insert once the joined instance
            // owns the opening.
            resultMaster.SubElements.ForEach(x => x.Insert.SetElement(null));
            resultMaster.AnalysisResult = AnalysisResult.CreateInserted();
            resultMaster.State = state;

            // Post-processing runs after the commit, outside the sub-transaction.
            _processing.Process(resultMaster);

            return resultMaster;
        }
        catch (Exception e)
        {
            Logger.WriteLine("Unexpected error during openings join", e);

            if (subTransactionPending)
            {
                _docH.RollBackSubTransaction(true);
            }
        }

        return null;
    }


    ///<summary>
    /// Сбор габаритов отверстий из исходных данных
    ///</summary>
    private List<IInterferenceResult> CollectSolidsForInsertionCalculation(List<IInterferenceResult> items)
    {
        // Plain solids without tolerance or offsets. These are used to size the joined opening.
        return CollectInsertsSolids(items, includeConfigOffsets: false,
            includeSearchTolerance: false);
    }

    ///<summary>
    /// Сбор габаритов отверстий из исходных данных с учетом допуска пересечения
    ///</summary>
    private List<IInterferenceResult> CollectSolidsForLookupClashingOpenings(List<IInterferenceResult> items)
    {
        // Base solids with config offsets, plus search solids enlarged by each insert's auto-join
        // tolerance. These are used to find clashes.
        return CollectInsertsSolids(items, includeConfigOffsets: true,
            includeSearchTolerance: true);
    }

    ///<summary>
    /// Сбор габаритов отверстий из исходных данных
    ///</summary>
    private List<IInterferenceResult> CollectInsertsSolids(List<IInterferenceResult> items,
        bool includeConfigOffsets,
        bool includeSearchTolerance)
    {
        List<IInterferenceResult> revised = new List<IInterferenceResult>();

        foreach (var interferenceResult in items)
        {
            // Maps the insert's document coordinates into the host's document, so solids from
            // different documents can be compared.
            Transform trf =
                interferenceResult.Insert.DocInfo.GetTransform(
                    interferenceResult.Host.DocInfo);

            // With a search tolerance, this solid is the enlarged one. Otherwise it is the plain
            // solid without offsets.
            var solid = interferenceResult.Insert.GetRectangularSolid(trf,
                includeSearchTolerance ? interferenceResult.Insert.AutoJoinInterferenceTolerance : 0,
                includeConfigOffsets);

            if (solid is not null)
            {
                if (includeSearchTolerance)
                {
                    // With a tolerance, a second solid with offsets but zero tolerance becomes the
                    // base solid. If it fails, the item is skipped.
                    var baseSolid = interferenceResult.Insert.GetRectangularSolid(trf, 0, true);

                    if (baseSolid is null)
                    {
                        continue;
                    }

                    interferenceResult.Insert.SetSolid(baseSolid);
                    interferenceResult.Insert.SetSearchSolid(solid);
                }
                else
                {
                    interferenceResult.Insert.SetSolid(solid);
                }

                // The returned items are the same instances, now carrying the new solids. Items
                // whose solids failed are simply missing from the result.
                revised.Add(interferenceResult);
            }
        }

        return revised;
    }


    ///<summary>
    /// Выбор типа прямоугольных отверстий для объединённого отверстия
    ///</summary>
    private FamilySymbol GetRectangularSymbolForJoin(List<IInterferenceResult> group)
    {
        FamilySymbol symbol = null;

        try
        {
            // Prefers the symbol of the first source opening that is a rectangular FamilyInstance
            // already placed in the model.
            symbol = (group.Find(x => x.Insert?.E != null &&
                                      x.Insert.Shape == OpeningShape.Rectangular)
                        ?.Insert.E as FamilyInstance)?.Symbol;

            if (symbol == null)
            {
                //Если не нашлось типа по основным инстансам, то выбираем тот который встречается чаще
                var grFamilySymbols = group.GroupBy(x => x.Insert.FamilyName)
                   .OrderByDescending(x => x.Count())
                   .FirstOrDefault();

                if (grFamilySymbols is null)
                {
                    return null;
                }

                symbol = _openingSymbolController
                   .GetRectangularSymbol(grFamilySymbols.Key);
            }
        }
        catch
        {
        }

        return symbol;
    }

    ///<summary>
    /// Объединение габаритов отверстий для глубинного анализа
    ///</summary>
    private IInterferenceResult MergeToOneForJoinCalculation(List<IInterferenceResult> group)
    {
        // Builds a temporary result that is only given to the insertion rule and never placed. Its
        // host comes from the first item, so the group must not be empty.
        var result =
            InterferenceResult.CreateEmptyByHostForJoined(HostElement.Create(group[0].Host));

        result.Insert = Insert.CreateEmpty(_docH.CurrentProjectDocumentInfo);
        result.Insert.SetMaster(result);
        result.Insert.CollectionUid = result.Uid;
        result.SubElements = new List<IInterferenceResult>();

        // The group's items become sub-elements here without changing their Parent.
        group.ForEach(result.SubElements.Add);

        return result;
    }

    ///<summary>
    /// Объединение основных параметров отверстий и создание результирующего элемента
    ///</summary>
    private IInterferenceResult CreateJoinedInterferenceResult(List<IInterferenceResult> group)
    {
        var item =
            InterferenceResult.CreateEmptyByHostForJoined(HostElement.Create(group[0].Host));

        item.Insert = Insert.CreateEmpty(_docH.CurrentProjectDocumentInfo);
        item.Insert.SetMaster(item);
        item.Insert.CollectionUid = item.Uid;

        // Flattens previously joined sources into their own sub-elements and points every
        // sub-element's Parent at the new result.
        item.SubElements = CollectSubElements(group);

        item.SubElements.ForEach(x => x.Parent = item);

        // Blank markings are skipped. Markings "M1", "" and "M2" yield two entries, which are
        // sorted by _namesSorter and joined with ", ".
        var uids = group.FindAll(x => !string.IsNullOrWhiteSpace(x.Insert.Marking))
                        .Select(x => x.Insert.Marking).ToList();
        uids.Sort(_namesSorter);
        item.Insert.Marking = string.Join(", ", uids);

        // The config used most often among the sources wins, compared by Uid. Example: configs K,
        // K, L give K. Sources without a config form their own group.
        item.AppliedConfig =
            group
               .GroupBy(x => x.AppliedConfig?.Uid)
               .OrderByDescending(x => x.Count())
               .FirstOrDefault()
               ?.FirstOrDefault()
               ?.AppliedConfig;

        // The elevation system used most often is chosen. Its values are copied from the first
        // source that uses it.
        var coordSystem = group.GroupBy(x => x.Insert.ElevationInfo.ElevationSystem)
           .OrderByDescending(x => x.Count()).FirstOrDefault();

        InsertElevation coordItem = coordSystem?.FirstOrDefault()?.Insert.ElevationInfo;

        item.Insert.ElevationInfo = new InsertElevation
        {
            ElevationSystem = coordItem.ElevationSystem,
            ElevationBottom = coordItem.ElevationBottom,
            ElevationCenter = coordItem.ElevationCenter,
            ElevationTop = coordItem.ElevationTop
        };

        // Each offset takes the largest value among the sources. Example: bottom offsets 10 and 25
        // give 25.
        item.Insert.Dimensions.AdditionalBottomCutOffset =
            group.Max(sub =>
                sub.Insert.Dimensions.AdditionalBottomCutOffset);

        item.Insert.Dimensions.AdditionalTopCutOffset =
            group.Max(sub =>
                sub.Insert.Dimensions.AdditionalTopCutOffset);

        item.Insert.Dimensions.AdditionalLeftCutOffset =
            group.Max(sub =>
                sub.Insert.Dimensions.AdditionalLeftCutOffset);

        item.Insert.Dimensions.AdditionalRightCutOffset =
            group.Max(sub =>
                sub.Insert.Dimensions.AdditionalRightCutOffset);

        item.Insert.Dimensions.CutOffset = group.Max(sub =>
            sub.Insert.Dimensions.CutOffset);

        return item;
    }

    ///<summary>
    /// Объединение списка подэлементов из списка исходных элементов
    ///</summary>
    ///<remarks>
    /// Требуется для сохранения заполненных отверстий и соединений
    ///</remarks>
    private List<IInterferenceResult> CollectSubElements(List<IInterferenceResult> group)
    {
        // Returns the originals that make up the joined opening. Joining a joined opening J made
        // of A and B with an opening C gives [A, B, C], not [J, C], so the history stays one level
        // deep.
        List<IInterferenceResult> items = new List<IInterferenceResult>();

        foreach (var interferenceResult in group)
        {
            if (interferenceResult.SubElements.IsEmpty())
            {
                // Only plain openings are converted. Their insert DTO is always replaced. The
                // cutter DTO is set only when the cutter exists and has none yet.
                var dto = _toDtoConverter.Convert(interferenceResult);
                interferenceResult.Insert.ElementDto = dto.Insert;
                if (interferenceResult.Cutter is not null &&
                    interferenceResult.Cutter.ElementDto == null)
                {
                    interferenceResult.Cutter.ElementDto = dto.Cutter;
                }

                items.Add(interferenceResult);
            }
            else
            {
                items.AddRange(interferenceResult.SubElements);
            }
        }

        return items;
    }

    ///<summary>
    /// Выполнение глубинного анализа для объединения списка элементов -> 
    ///</summary>
    /// <returns>
    /// Исходные данные установки отверстия
    ///</returns>
    public InsertionParsingResult CalculateJoinedForItems(List<IInterferenceResult> items)
    {
        if (items.IsEmpty())
        {
            return null;
        }

        // Same calculation as CreateJoined, but with no transaction and no placement. It still
        // overwrites the solids stored on the items.
        var itemsMerged = CollectSolidsForInsertionCalculation(items);

        return _insertionDataParsingRule.Construct(MergeToOneForJoinCalculation(itemsMerged));
    }


    ///<summary>
    /// Проверка условия допуска пересечения для объединения
    ///</summary>
    public bool ItemsMeetAutoJoinTolerance(List<IInterferenceResult> separateItems)
    {
        // Uses the search solids already stored on each insert. If any item has none, the answer
        // is false. Every item must intersect the search solid of at least one other item.
        // Example: A meets B and C meets B gives true. A single item gives false. An empty list
        // gives true.
        try
        {
            List<(IInterferenceResult item, Solid searchSolid)> solidsByTolerance
                = new List<(IInterferenceResult item, Solid searchSolid)>();

            separateItems.ForEach(item =>
            {
                solidsByTolerance.Add((item, item.Insert.GetSearchSolid())!);
            });

            if (solidsByTolerance.Any(x => x.searchSolid is null))
            {
                return false;
            }

            foreach (var itemAndSolid in solidsByTolerance)
            {
                if (solidsByTolerance
                           .FindAll(x => itemAndSolid.item.Uid != x.item.Uid &&
                                         itemAndSolid.searchSolid
                                            .ExecuteBooleanOperation(x.searchSolid,
                                                 BooleanOperationsType.Intersect) is
                                             not null)
                           .IsEmpty())
                {
                    return false;
                }
            }

            return true;
        }
        catch (Exception e)
        {
            // Any exception is logged and treated as not meeting the tolerance.
            Logger.WriteLine("Error during complete recalculation for joined opening check for items intersection tolerance",
                e);
        }

        return false;
    }

    public List<IInterferenceResult> PrecombineClashingOpenings(List<IInterferenceResult> items)
    {
        return items;
    }
}
