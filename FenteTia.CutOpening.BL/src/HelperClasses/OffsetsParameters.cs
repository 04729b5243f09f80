/*
 * Holds the eight parameter accessors that supply an opening's cut offsets: the general cut
 * offset, per-side additions for bottom, top, left, right and radius, and the depth and face
 * offsets. CreateDefault builds each from its factory for the given document container. The
 * internal setters replace one accessor at a time and return the same instance for chaining.
 * ItemDimensionsReader reads every one of these accessors when building dimensions, so each slot
 * needs an accessor that yields a double.
 */
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.HelperClasses
{
    ///<inheritdoc/>
    public class OffsetsParameters
    {
        /// <summary>
        /// General offset, read into CutOffset; the other offset properties below are read into
        /// their Additional* or Depth/Face counterparts.
        /// </summary>
        public IParamInfo CutOffsetParam { get; private set; }
        public IParamInfo BottomOffsetParam { get; private set; }
        public IParamInfo TopOffsetParam { get; private set; }
        public IParamInfo LeftOffsetParam { get; private set; }
        public IParamInfo RightOffsetParam { get; private set; }
        public IParamInfo RadiusOffsetParam { get; private set; }
        public IParamInfo DepthOffsetParam { get; private set; }
        public IParamInfo FaceOffsetParam { get; private set; }

        /// <summary>
        /// Every slot is filled here, so a default instance has no slot left unset.
        /// </summary>
        private OffsetsParameters(DocumentContainer docH) 
        {
            CutOffsetParam = CutOffsetParamFactory.Construct(docH);
            BottomOffsetParam = AdditionalBottomCutOffsetParamFactory.Construct(docH);
            TopOffsetParam = AdditionalTopCutOffsetParamFactory.Construct(docH);
            DepthOffsetParam = DepthOffsetParamFactory.Construct(docH);
            FaceOffsetParam = FaceOffsetParamFactory.Construct(docH);
            LeftOffsetParam = AdditionalLeftCutOffsetParamFactory.Construct(docH);
            RightOffsetParam = AdditionalRightCutOffsetParamFactory.Construct(docH);
            RadiusOffsetParam = AdditionalRadiusCutOffsetParamFactory.Construct(docH);
        }

        public static OffsetsParameters CreateDefault(DocumentContainer docH)
        {
            return new OffsetsParameters(docH);
        }

        /// <summary>
        /// Sets CutOffsetParam, the general offset, unlike the SetAdditional* setters, which set
        /// per-side values.
        /// </summary>
        internal OffsetsParameters SetOffsetParam(IParamInfo parameter)
        {
            this.CutOffsetParam = parameter;
            return this;
        }
        internal OffsetsParameters SetAdditionalBottomOffsetParam(IParamInfo parameter)
        {
            this.BottomOffsetParam = parameter;
            return this;
        }
        internal OffsetsParameters SetAdditionalTopOffsetParam(IParamInfo parameter)
        {
            this.TopOffsetParam = parameter;
            return this;
        }
        /// <summary>
        /// Depth and face offsets are separate from the per-side additions and feed DepthOffset and
        /// FaceOffset in ItemDimensionsReader.
        /// </summary>
        internal OffsetsParameters SetDepthOffsetParam(IParamInfo parameter)
        {
            this.DepthOffsetParam = parameter;
            return this;
        }
        internal OffsetsParameters SetFaceOffsetParam(IParamInfo parameter)
        {
            this.FaceOffsetParam = parameter;
            return this;
        }
        internal OffsetsParameters SetLeftOffsetParam(IParamInfo parameter)
        {
            this.LeftOffsetParam = parameter;
            return this;
        }
        internal OffsetsParameters SetRightOffsetParam(IParamInfo parameter)
        {
            this.RightOffsetParam = parameter;
            return this;
        }
        /// <summary>
        /// Feeds AdditionalRadiusCutOffset in ItemDimensionsReader.
        /// </summary>
        internal OffsetsParameters SetRadiusOffsetParam(IParamInfo parameter)
        {
            this.RadiusOffsetParam = parameter;
            return this;
        }
    }
}
