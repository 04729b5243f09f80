/*
 * Keeps one shared CoBimCoreManager and builds from it a web of providers for opening
 * calculations, exposing each one as a settable property so callers can swap an implementation
 * after construction. The constructor wires providers into each other: the recalculation provider
 * reuses the pair info filler, the four insertion data providers are every combination of the full
 * or planes-only intersection calculator with the plain or cached host datum chain, and both
 * unjoiners share one recalculation provider and one opening inserter. The methods refresh a list
 * of element pairs: the manager first collects the model elements, then missing cutting element
 * types and dimensions are filled in, and in revision mode current location lines are computed.
 * Exceptions inside these methods are caught and dropped, so a failure leaves the pairs partly
 * updated rather than reaching the caller.
 */
using Autodesk.Revit.DB;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.CombinedElementsGeometryInfoProviders;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.FittingsInfoProviders;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Providers;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Unjoin;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers.DimensionsInfoProviders;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers.FittingsInfoProviders;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;

using OpeningElementFactory = FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.OpeningInserterFactory;

using OpeningInsertionCalculation = FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation;
using OpeningCreatorProviderFactory = FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.OpeningCreatorProviderFactory;
using HostObjectInsertionCalculationProviders = FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation;

using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Utilities;
using FenteTia.Common.ValueProviders.Interfaces;


using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic
{
    /// <summary>
    /// Класс провайдера точки входа парсинга идентификаторов элементов пар
    /// </summary>  
    public class CutOpeningPairParserMaster
    {
        #region поля
        /// <summary>
        /// Shared core manager handed to almost every provider built in the constructor; the
        /// methods also reach the model and the parser through it.
        /// </summary>
        private CoBimCoreManager _docH;
        /// <summary>
        /// Resolves a cutting element's type when it is still Unknown; the methods below write its
        /// answer back onto the element.
        /// </summary>
        private IPairInfoFillerProvider _pairInfoFiller;
        private IRecalculatedPairProvider _elementPairRecalculationProvider;
        private DimensionAndShapeForRevisionProvider _dimAndShapeForRevisionProvider;
        private IShapeByCuttingElementProvider _shapeByCuttingElementCachedProvider;
        private IShapeByCuttingElementProvider _shapeByOpeningProvider;

        /// <summary>
        /// Cached and uncached dimension providers are kept side by side so a caller can pick the
        /// cached one for repeated lookups and the plain one when fresh values are needed.
        /// </summary>
        private IDimensionsInfoProvider _dimensionsInfoCachedProvider;
        private DimensionsInfoProvider _dimensionsInfoProvider;
        /// <summary>
        /// Turns opening creation data into dimensions and a shape; the second field is a separate
        /// implementation built for arc walls and planes.
        /// </summary>
        private IValueProvider<OpeningCreationData, DimensionsAndShape> _dimAndShapeProvider;
        private IValueProvider<OpeningCreationData, DimensionsAndShape> _dimAndShapeInArcWallByPlanesProvider;
        /// <summary>
        /// Built as the cached variant in the constructor, like the location curve provider below.
        /// </summary>
        private IWHProvider _whVectorsProvider;
        /// <summary>
        /// Source of the current location line for a cutting element; used in revision mode to
        /// refresh each pair's line.
        /// </summary>
        private ILocationCurveProvider _locationCurveProvider;
        /// <summary>
        /// These three delegates map a point, a curve and a vector of a pair into host coordinates;
        /// by default they point at the static ElementPairUtils methods.
        /// </summary>
        private Func<ElementPair, XYZ, XYZ> _transformPairPointFunc;
        private Func<ElementPair, Curve, Curve> _transformPairLcFunc;
        private Func<ElementPair, XYZ, XYZ> _transformPairVecFunc;
        private IIfcInsertElementDataProvider _ifcInsertElementDataCachedProvider;
        private FittingGeometryInformationProvider _fittingGeometryInformationProvider;
        private CombinedCuttingElementsGeometryInfoProvider _combinedCuttingGeometryProvider;
        /// <summary>
        /// Plain and cached host datum chains; each insertion data provider below is built on one
        /// of them.
        /// </summary>
        private IHostDatumProvider _hostDatumInfoProvider;
        private IHostDatumProvider _hostDatumInfoProviderCached;
        private InitialHostDatumInfoForFittingsProvider _initialHostDatumInfoForFittingsProvider;
        /// <summary>
        /// Planes-only intersection calculator, paired with the two by-planes insertion data
        /// providers; the full calculator below feeds the other two.
        /// </summary>
        private IIntersectionResultProvider _intersectionOnlyByPlanesResultProvider;
        private IIntersectionResultProvider _intersectionResultProvider;
        /// <summary>
        /// Full intersection calculator with the plain host datum chain.
        /// </summary>
        private IInsertionDataProvider _insertionDataProvider;
        /// <summary>
        /// Full intersection calculator with the cached host datum chain.
        /// </summary>
        private IInsertionDataProvider _insertionDataCachedProvider;
        /// <summary>
        /// Planes-only intersection calculator with the plain host datum chain.
        /// </summary>
        private IInsertionDataProvider _insertionDataByPlanesProvider;
        /// <summary>
        /// Planes-only intersection calculator with the cached host datum chain.
        /// </summary>
        private IInsertionDataProvider _insertionDataByPlanesCachedProvider;
        private IJoinedOpeningUpdatedInsertionDataProvider _joinedOpeningUpdatedInsertionDataProvider;
        private IOpeningCreationProvider _openingCreator;
        /// <summary>
        /// Both unjoiners map a list of pairs to a new list of pairs and share the same
        /// recalculation provider and opening inserter; they differ only in the two flags passed at
        /// construction.
        /// </summary>
        private IFactory<List<ElementPair>, List<ElementPair>> _openingUnjoiner;
        //Не работает повтор команды повторам - временное решение
        private IFactory<List<ElementPair>, List<ElementPair>> _openingUnjoinerTmp;

        #endregion//поля

        #region свойства
        /// <summary>
        /// Заполнитель информации о паре
        /// </summary>
        public IPairInfoFillerProvider PairInfoFiller { get { return _pairInfoFiller; } set { _pairInfoFiller = value; } }
        /// <summary>
        /// Провайдер пересчета пары
        /// </summary>
        public IRecalculatedPairProvider ElementPairRecalculationProvider { get { return _elementPairRecalculationProvider; } set { _elementPairRecalculationProvider = value; } }
        /// <summary>
        /// Повторный расчет элементов пары
        /// </summary>
        public DimensionAndShapeForRevisionProvider DimAndShapeForRevisionProvider { get { return _dimAndShapeForRevisionProvider; } set { _dimAndShapeForRevisionProvider = value; } }
        /// <summary>
        /// Размеры и формы с кешированием
        /// </summary>
        public IShapeByCuttingElementProvider ShapeByCuttingElementCachedProvider { get { return _shapeByCuttingElementCachedProvider; } set { _shapeByCuttingElementCachedProvider = value; } }
        /// <summary>
        /// Размеры и формы без кеширования
        /// </summary>
        public IShapeByCuttingElementProvider ShapeByOpeningProvider { get { return _shapeByOpeningProvider; } set { _shapeByOpeningProvider = value; } }
        /// <summary>
        /// Провайдер размеров элементов
        /// </summary>
        public IDimensionsInfoProvider DimensionsInfoCachedProvider { get { return _dimensionsInfoCachedProvider; } set { _dimensionsInfoCachedProvider = value; } }
        /// <summary>
        /// Провайдер размеров элементов
        /// </summary>
        public DimensionsInfoProvider DimensionsInfoProvider { get { return _dimensionsInfoProvider; } set { _dimensionsInfoProvider = value; } }
        /// <summary>
        /// Провайдер геометрических характеристик из величин 
        /// </summary>
        public IValueProvider<OpeningCreationData, DimensionsAndShape> DimAndShapeProvider { get { return _dimAndShapeProvider; } set { _dimAndShapeProvider = value; } }
        /// <summary>
        /// Провайдер геометрических характеристик из величин криволинейных стен
        /// </summary>
        public IValueProvider<OpeningCreationData, DimensionsAndShape> DimAndShapeInArcWallByPlanesProvider { get { return _dimAndShapeInArcWallByPlanesProvider; } set { _dimAndShapeInArcWallByPlanesProvider = value; } }
        /// <summary>
        /// Провайдер вектореов w h коробки
        /// </summary>
        public IWHProvider WhVectorsProvider { get { return _whVectorsProvider; } set { _whVectorsProvider = value; } }
        /// <summary>
        /// Носитель для провайдера базовых линий
        /// </summary>
        public ILocationCurveProvider LocationCurveProvider { get { return _locationCurveProvider; } set { _locationCurveProvider = value; } }
        /// <summary>
        /// Фукция трансформации точек 
        /// </summary>
        public Func<ElementPair, XYZ, XYZ> TransformPairPointFunc { get { return _transformPairPointFunc; } set { _transformPairPointFunc = value; } }
        /// <summary>
        /// Фукция трансформации линий в путь
        /// </summary>
        public Func<ElementPair, Curve, Curve> TransformPairLcFunc { get { return _transformPairLcFunc; } set { _transformPairLcFunc = value; } }
        /// <summary>
        /// Фукция трансформации векторов
        /// </summary>
        public Func<ElementPair, XYZ, XYZ> TransformPairVecFunc { get { return _transformPairVecFunc; } set { _transformPairVecFunc = value; } }
        /// <summary>
        /// Провайдер данных на создание отверстий для нефитинговых элементов
        /// </summary>
        public IIfcInsertElementDataProvider IfcInsertElementDataCachedProvider { get { return _ifcInsertElementDataCachedProvider; } set { _ifcInsertElementDataCachedProvider = value; } }
        /// <summary>
        /// Получение геометрии для типов fitting - секороченный вариант, мало подходящих элементов
        /// </summary>
        public FittingGeometryInformationProvider FittingGeometryInformationProvider { get { return _fittingGeometryInformationProvider; } set { _fittingGeometryInformationProvider = value; } }
        /// <summary>
        /// Геометрия для составных элементов
        /// </summary>
        public CombinedCuttingElementsGeometryInfoProvider CombinedCuttingGeometryProvider { get { return _combinedCuttingGeometryProvider; } set { _combinedCuttingGeometryProvider = value; } }
        /// <summary>
        /// Поставщик данных о несущих элементах
        /// </summary>
        public IHostDatumProvider HostDatumInfoProvider { get { return _hostDatumInfoProvider; } set { _hostDatumInfoProvider = value; } }
        /// <summary>
        /// Поставщик данных о несущих элементах
        /// </summary>
        public IHostDatumProvider HostDatumInfoProviderCached { get { return _hostDatumInfoProviderCached; } set { _hostDatumInfoProviderCached = value; } }
        /// <summary>
        /// Поставщик исходных данных о несущих элементов для ДУ
        /// </summary>
        public InitialHostDatumInfoForFittingsProvider InitialHostDatumInfoForFittingsProvider { get { return _initialHostDatumInfoForFittingsProvider; } set { _initialHostDatumInfoForFittingsProvider = value; } }
        /// <summary>
        /// Выполняет расчет объема выравнивания пересечений пары, только по плоскостям
        /// </summary>
        public IIntersectionResultProvider IntersectionOnlyByPlanesResultProvider { get { return _intersectionOnlyByPlanesResultProvider; } set { _intersectionOnlyByPlanesResultProvider = value; } }
        /// <summary>
        /// Выполняет расчет объема выравнивания пересечений пары
        /// </summary>
        public IIntersectionResultProvider IntersectionResultProvider { get { return _intersectionResultProvider; } set { _intersectionResultProvider = value; } }
        /// <summary>
        /// Выполняет расчет информации о вставке отверстия
        /// </summary>
        public IInsertionDataProvider InsertionDataProvider { get { return _insertionDataProvider; } set { _insertionDataProvider = value; } }
        /// <summary>
        /// Insertion data provider built from the full intersection calculator and the cached host
        /// datum chain.
        /// </summary>
        public IInsertionDataProvider InsertionDataCachedProvider { get { return _insertionDataCachedProvider; } set { _insertionDataCachedProvider = value; } }
        /// <summary>
        /// Выполняет расчет информации о вставке отверстия - через проекцию универсальный метод
        /// </summary>
        public IInsertionDataProvider InsertionDataByPlanesProvider { get { return _insertionDataByPlanesProvider; } set { _insertionDataByPlanesProvider = value; } }
        /// <summary>
        /// Выполняет расчет информации о вставке отверстия - через проекцию универсальный метод кешированный метод
        /// </summary>
        public IInsertionDataProvider InsertionDataByPlanesCachedProvider { get { return _insertionDataByPlanesCachedProvider; } set { _insertionDataByPlanesCachedProvider = value; } }
        /// <summary>
        /// Поставщик скорректированной информации для объединенного отверстия
        /// </summary>
        public IJoinedOpeningUpdatedInsertionDataProvider JoinedOpeningUpdatedInsertionDataProvider { get { return _joinedOpeningUpdatedInsertionDataProvider; } set { _joinedOpeningUpdatedInsertionDataProvider = value; } }
        /// <summary>
        /// Создает отверстие в модели
        /// </summary>
        public IOpeningCreationProvider OpeningCreator { get { return _openingCreator; } set { _openingCreator = value; } }
        /// <summary>
        /// Разъединитель отверстий
        /// </summary>
        public IFactory<List<ElementPair>, List<ElementPair>> OpeningUnjoiner { get { return _openingUnjoiner; } set { _openingUnjoiner = value; } }
        /// <summary>
        /// Временный разъедиинитель, при использовании головного 
        /// </summary>
        public IFactory<List<ElementPair>, List<ElementPair>> OpeningUnjoinerTmp { get { return _openingUnjoinerTmp; } set { _openingUnjoinerTmp = value; } }


        #endregion//свойства
        #region конструкторы
        /// <summary>
        /// Internal, so only code in this assembly can create the master; every provider receives
        /// the same core manager.
        /// </summary>
        internal CutOpeningPairParserMaster(CoBimCoreManager coCore)
        {
            // Stored first because later providers, such as the IFC, fitting and combined geometry
            // providers, are built from this field rather than the argument.
            _docH = coCore;
            _pairInfoFiller = new PairInfoFillerProvider(coCore);
            // Receives the filler instance just created, so replacing PairInfoFiller later through
            // its property does not change the filler this provider already holds.
            _elementPairRecalculationProvider = new RecalculatedPairProvider(coCore, _pairInfoFiller);
            _dimAndShapeForRevisionProvider = new DimensionAndShapeForRevisionProvider(coCore);
            _shapeByCuttingElementCachedProvider = new ElementShapeByCuttingElementCachedProvider();
            _shapeByOpeningProvider = new ElementShapeByOpeningProvider();
            _dimensionsInfoProvider = new DimensionsInfoProvider(coCore);
            _dimensionsInfoCachedProvider = new DimensionsInfoCachedProvider(coCore);
            // A factory decides which concrete dimensions-and-shape provider is used; only the
            // interface is kept.
            _dimAndShapeProvider = new DimAndShapeProviderFactory().Construct(coCore);
            _dimAndShapeInArcWallByPlanesProvider = new DimAndShapeInArcWallByPlanesProvider(coCore);
            _whVectorsProvider = new WHCachedProvider(coCore);
            _locationCurveProvider = new LocationCurveCachedProvider(coCore);
            // Method groups are stored as delegates; a caller can replace them through the
            // properties to change how pair geometry is mapped to host coordinates.
            _transformPairPointFunc = ElementPairUtils.GetPointTransformedHostCoordinates;
            _transformPairVecFunc = ElementPairUtils.GetTransformeHostCoordinates;
            _transformPairLcFunc = ElementPairUtils.GetTransformeLcToHostCoordinates;
            // Chain factories build the host datum providers; the cached chain is a separate
            // instance, so the two do not share state that is visible here.
            _hostDatumInfoProvider = new HostDatumChainFactory().Construct(coCore);
            _hostDatumInfoProviderCached = new HostDatumCachedChainFactory().Construct(coCore);
            _initialHostDatumInfoForFittingsProvider = new InitialHostDatumInfoForFittingsProvider(coCore);
            _ifcInsertElementDataCachedProvider = new IfcInsertElementDataCachedProvider(_docH);
            _fittingGeometryInformationProvider = new FittingGeometryInformationProvider(_docH);
            _combinedCuttingGeometryProvider = new CombinedCuttingElementsGeometryInfoProvider(_docH);
            _intersectionResultProvider = new HostObjectInsertionCalculationProviders.IntersectionResultProvider(coCore);
            _intersectionOnlyByPlanesResultProvider = new HostObjectInsertionCalculationProviders.IntersectionResultOnlyByPlanesProvider(coCore);
            // The same factory is run four times with different arguments; each call creates a new
            // factory object and returns a distinct provider.
            _insertionDataProvider = new OpeningInsertionCalculation.OpeningInsertionDataProviderFactory(coCore).Construct(new OpeningInsertionCalculation.OpeningInsertionDataProviderFactoryArgs(
                _intersectionResultProvider, _hostDatumInfoProvider));
            _insertionDataCachedProvider = new OpeningInsertionCalculation.OpeningInsertionDataProviderFactory(coCore).Construct(new OpeningInsertionCalculation.OpeningInsertionDataProviderFactoryArgs(
                _intersectionResultProvider, _hostDatumInfoProviderCached));
            _insertionDataByPlanesProvider = new OpeningInsertionCalculation.OpeningInsertionDataProviderFactory(coCore).Construct(new OpeningInsertionCalculation.OpeningInsertionDataProviderFactoryArgs(
                _intersectionOnlyByPlanesResultProvider, _hostDatumInfoProvider));
            _insertionDataByPlanesCachedProvider = new OpeningInsertionCalculation.OpeningInsertionDataProviderFactory(coCore).Construct(new OpeningInsertionCalculation.OpeningInsertionDataProviderFactoryArgs(
                _intersectionOnlyByPlanesResultProvider, _hostDatumInfoProviderCached));
            _joinedOpeningUpdatedInsertionDataProvider = new JoinedOpeningUpdatedInsertionDataProvider(coCore);
            _openingCreator = new OpeningCreatorProviderFactory().Construct(coCore);
            // One inserter instance is created and passed to both unjoiners below, so they insert
            // openings through the same object.
            var openingInserterProvider = new OpeningElementFactory().Construct(coCore);
            // Main unjoiner, built with both flags set to true.
            _openingUnjoiner = new OpeningsUnjoiner(coCore, _elementPairRecalculationProvider, openingInserterProvider,true, true);
            // Second unjoiner with both flags false, kept as a separate instance next to the main
            // one.
            _openingUnjoinerTmp = new OpeningsUnjoiner(coCore, _elementPairRecalculationProvider, openingInserterProvider, false, false);

        }
        #endregion//конструкторы

        #region методы
        /// <summary>
        /// Проверка отсутствия элемента только с валидом
        /// </summary>
        /// <param name="ce"></param>
        /// <returns>Отсутствует ли элемент</returns>
        internal bool IsCuttingElementMissing(CuttingElement ce)
        {
            // Starts as true so that any exception below makes the element count as missing.
            bool result = true;
            try
            {
                // Side effect: an Unknown type is resolved and saved onto the element, so later
                // calls skip this lookup.
                if (ce.Type == CuttingElementType.Unknown)
                {
                    ce.Type = PairInfoFiller.DefineCuttingElementType(ce);
                }

                // A combined element is missing only when every sub element lacks a model element;
                // with two subs, one found and one null, All returns false and the element is not
                // missing. An empty sub list makes All return true, so it counts as missing.
                if (ce.Type == CuttingElementType.Combined)
                {
                    // The cast assumes a Combined type always comes with a CombinedCuttingElement
                    // object; if it does not, the cast throws and the catch returns the initial
                    // true.
                    result = ((CombinedCuttingElement)ce).CuttingElements.All(x => x.oElement == null);
                    return result;
                }
                else
                {
                    // A single element is missing when the collection step left its model element
                    // null.
                    result = ce.oElement == null;
                    return result;
                }
            }
            catch (Exception ex)
            {

            }
            // Reached only after an exception, such as a null ce or a failed type lookup, and then
            // returns true.
            return result;
        }

        /// <summary>
        /// Обновление и актуализация элементов данных в списке пар
        /// </summary>
        /// <param name="elementPairs"></param>
        public void CollectElementsForElementPairs(List<ElementPair> elementPairs, bool revision = false)
        {
            // Exceptions from collection or filling are swallowed, so pairs handled before a
            // failure keep their changes and the rest stay untouched.
            try
            {
                // Must run first: it loads the model elements onto the pairs, and the type and
                // dimension fill below read what it sets.
                _docH.DocH.CollectElementsForOpeningElementPairs1(elementPairs);

                // Nothing more happens for a null or empty list; the manager call above still
                // runs.
                if (!elementPairs.IsNullOrEmptyIList())
                {
                    // Quick pre-check so the fill loop runs only when some pair needs it. A pair
                    // with no cutting element also makes the second Any true, because the
                    // null-conditional yields null, even though the loop then skips that pair.
                    if (elementPairs.Any(x => x.CuttingElement?.Type == CuttingElementType.Unknown) ||
                        elementPairs.Any(x => x.CuttingElement?.Dimensions == null))
                    {
                        // Once any pair needs work, every pair with a cutting element is visited,
                        // not only the ones that failed the check.
                        foreach (var e in elementPairs.Where(x => x.CuttingElement != null))
                        {
                            if (e.CuttingElement.Type == CuttingElementType.Unknown)
                            {
                                // Same type resolution as in IsCuttingElementMissing; the result
                                // is stored on the element.
                                e.CuttingElement.Type = PairInfoFiller.DefineCuttingElementType(e.CuttingElement);
                            }
                            // Runs even when the type was already known, since the pre-check may
                            // have fired only because of missing dimensions.
                            CopyPairDimensionsToCuttingElement(e);
                        }
                    }

                    // Location lines are refreshed only in revision mode and only for a non-empty
                    // list.
                    if (revision)
                    {
                        CollectCurrentLocationLinesForCuttingElements(elementPairs, revision);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Marks every pair and its cutting element with the revision flag and stores a current
        /// location line already mapped to host coordinates.
        /// </summary>
        private void CollectCurrentLocationLinesForCuttingElements(List<ElementPair> elementPairs, bool revision)
        {
            // An exception stops the loop; pairs processed before it keep their new lines and
            // flags.
            try
            {
                if (!elementPairs.IsNullOrEmptyIList())
                {

                    foreach (var pair in elementPairs)
                    {
                        // The flag is set on each pair even when the pair has no cutting element.
                        pair.Revision = revision;
                        if (pair.CuttingElement != null)
                        {
                            pair.CuttingElement.Revision = revision;
                            // The cached location curve provider is asked with the pair and its
                            // cutting element together, since the line depends on both.
                            pair.CuttingElement.CurrentLocationLine =
                                LocationCurveProvider.Provide(new ElementPairAndCuttingElement(pair, pair.CuttingElement));
                            // A null line is stored as null and left untransformed.
                            if (pair.CuttingElement.CurrentLocationLine != null)
                            {
                                // Replaces the raw line with its host-coordinate version through
                                // the manager's BimParser delegate, not this instance's own
                                // TransformPairLcFunc field, so replacing that property does not
                                // affect this step.
                                pair.CuttingElement.CurrentLocationLine = _docH.BimParser.TransformPairLcFunc(pair, pair.CuttingElement.CurrentLocationLine);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Copies a pair's dimensions onto its cutting element only when the cutting element has
        /// none, so existing values are never overwritten.
        /// </summary>
        private void CopyPairDimensionsToCuttingElement(ElementPair pair)
        {

            // For a joined pair, the sub pairs are handled first, recursively to any depth, and
            // then the joined pair itself.
            if (pair.IsJoined)
            {
                foreach (var sub in pair.SubElementPairs)
                {
                    CopyPairDimensionsToCuttingElement(sub);
                }
            }

            // Only cutting elements whose category counts as an MEP curve take the copy; a null
            // category gives id -1, which is passed to the same check. Both conditions must hold:
            // the element's dimensions are null and the pair's are not.
            if (GlobalParametersOpenings.IsCuttingMepCurve(pair.CuttingElement.Category?.Id ?? -1) &&
                pair.CuttingElement.Dimensions == null && pair.Dimentions != null)
            {
                // Shares the pair's dimensions object rather than copying its values.
                pair.CuttingElement.Dimensions = pair.Dimentions;
            }
        }
        #endregion//методы
    }

}
