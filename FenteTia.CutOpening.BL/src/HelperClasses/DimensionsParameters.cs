/*
 * Holds the four parameter accessors used to read an opening's height, width, diameter and depth.
 * CreateDefault builds each accessor from its factory for the given document container. The
 * internal setters then replace single accessors and return the same instance, so calls can be
 * chained.
 */
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.HelperClasses
{
    ///<inheritdoc/>
    public class DimensionsParameters
    {
        public IParamInfo HeightParam { get; private set; }
        public IParamInfo WidthParam { get; private set; }
        public IParamInfo DiameterParam { get; private set; }
        public IParamInfo DepthParam { get; private set; }

        /// <summary>
        /// All four accessors are built eagerly, so each factory runs once per instance.
        /// </summary>
        private DimensionsParameters(DocumentContainer docH)
        {
            HeightParam = OpeningHeightParamFactory.Construct(docH);
            WidthParam = OpeningWidthParamFactory.Construct(docH);
            DiameterParam = OpeningDiameterParamFactory.Construct(docH);
            DepthParam = DepthParamFactory.Construct(docH);
        }

        public static DimensionsParameters CreateDefault(DocumentContainer docH)
        {
            return new DimensionsParameters(docH);
        }

        /// <summary>
        /// Internal, so only code inside this assembly can swap an accessor after CreateDefault.
        /// </summary>
        internal DimensionsParameters SetDiameterParam(IParamInfo parameter)
        {
            this.DiameterParam = parameter;
            return this;
        }
        internal DimensionsParameters SetWidthParam(IParamInfo parameter)
        {
            this.WidthParam = parameter;
            return this;
        }
        internal DimensionsParameters SetHeightParam(IParamInfo parameter)
        {
            this.HeightParam = parameter;
            return this;
        }
        internal DimensionsParameters SetDepthParam(IParamInfo parameter)
        {
            this.DepthParam = parameter;
            return this;
        }
    }
}
