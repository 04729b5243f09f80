/*
 * Groups the bottom, center and top elevation descriptors for one document. CreateDefault is the
 * only public way to get an instance, and it fills all three from their factories. Code in the
 * same assembly can then replace any single descriptor through the Set methods, which return the
 * same instance so calls can be chained.
 */
using FenteTia.BimCore.Models.Parameters;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class ElevationParameters
    {
        #region Attributes & Prop

        public IParamInfo TopParam { get; private set; }
        public IParamInfo CenterParam { get; private set; }
        public IParamInfo BottomParam { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Each factory reads units from docH.Doc, so all three descriptors reflect the document's
        /// format options at this moment.
        /// </summary>
        private ElevationParameters(DocumentContainer docH)
        {
            BottomParam = ElevationBottomParamFactory.Construct(docH);
            CenterParam = ElevationCenterParamFactory.Construct(docH);
            TopParam = ElevationTopParamFactory.Construct(docH);
        }

        public static ElevationParameters CreateDefault(DocumentContainer docH)
        {
            return new ElevationParameters(docH);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The change is in place: the instance is mutated and returned, not copied, so every
        /// holder of this object sees the new descriptor.
        /// </summary>
        internal ElevationParameters SetBottomParam(IParamInfo parameter)
        {
            BottomParam = parameter;
            return this;
        }

        internal ElevationParameters SetCenterParam(IParamInfo parameter)
        {
            CenterParam = parameter;
            return this;
        }

        internal ElevationParameters SetTopParam(IParamInfo parameter)
        {
            TopParam = parameter;
            return this;
        }

        #endregion
    }
}
