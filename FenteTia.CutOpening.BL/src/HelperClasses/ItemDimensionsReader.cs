/*
 * Reads an element's opening dimensions and cut offsets through replaceable parameter accessors
 * and decides whether an opening is round or rectangular. CreateDefault fills DimParams and
 * OffsetsParams from their default factories. Both properties are public and settable, so callers
 * can swap whole sets or single accessors before reading. GetInsertDimensions copies twelve values
 * into an ItemDimensions, unboxing each to double with no catch, so an accessor yielding null or a
 * non-double throws to the caller.
 */
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.HelperClasses
{
    ///<inheritdoc/>
    public class ItemDimensionsReader
    {
        /// <summary>
        /// Used only to build the default parameter sets in CreateDefault.
        /// </summary>
        private readonly DocumentContainer _docH;
        /// <summary>
        /// Must be set before any read; the private constructor leaves both sets null and only
        /// CreateDefault fills them.
        /// </summary>
        public DimensionsParameters DimParams { get; set; }
        public OffsetsParameters OffsetsParams { get; set; }

        private ItemDimensionsReader(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Создает чтец с параметрами по умолчанию. Возможно обновить
        /// параметры после создания при помощи внутренних методов
        /// </summary>
        /// <returns></returns>
        public static ItemDimensionsReader CreateDefault(DocumentContainer docH)
        {
            // The object initializer runs right after the constructor, so a reader from
            // CreateDefault is ready to use.
            return new ItemDimensionsReader(docH)
            {
                DimParams = DimensionsParameters.CreateDefault(docH),
                OffsetsParams = OffsetsParameters.CreateDefault(docH)
            };
        }

        /// <summary>
        /// Получает параметры(диметры) вырезаемого элемента
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public ItemDimensions GetInsertDimensions(Element e)
        {
            //
            return new ItemDimensions()
            {
                Diameter = (double)DimParams.DiameterParam[e],
                Width = (double)DimParams.WidthParam[e],
                Height = (double)DimParams.HeightParam[e],
                Depth = (double)DimParams.DepthParam[e],
                CutOffset = (double)OffsetsParams.CutOffsetParam[e],
                AdditionalBottomCutOffset = (double)OffsetsParams.BottomOffsetParam[e],
                AdditionalTopCutOffset = (double)OffsetsParams.TopOffsetParam[e],
                AdditionalLeftCutOffset = (double)OffsetsParams.LeftOffsetParam[e],
                AdditionalRightCutOffset = (double)OffsetsParams.RightOffsetParam[e],
                AdditionalRadiusCutOffset = (double)OffsetsParams.RadiusOffsetParam[e],
                DepthOffset = (double)OffsetsParams.DepthOffsetParam[e],
                FaceOffset = (double)OffsetsParams.FaceOffsetParam[e],
            };
        }

        /// <summary>
        /// Получает форму отверстия в зависимости от наличия параметра Диаметр, или Ширина/Высота
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public OpeningShape GetOpeningShapeByDiameterParameter(IInsert item)
        {
            // The shape depends only on whether the provider returns anything for the element, not
            // on the value read: a missing diameter parameter gives Rectangular.
            if (DimParams.DiameterParam.ParameterProvider.ParameterProvider.Provide(item.E) != null)
                return OpeningShape.Round;
            else
                return OpeningShape.Rectangular;
        }
    }
}
