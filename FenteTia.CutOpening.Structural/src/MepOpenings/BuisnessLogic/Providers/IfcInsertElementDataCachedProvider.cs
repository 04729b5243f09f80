/*
 * Looks up IFC insert data for a cutting element and caches it by UniqueGuidByLinkInstance,
 * delegating misses to IfcInsertElementDataProvider. FillIfcElementData stores the result on the
 * cutting element. When no data is found it marks the pair as excluded; when data with WHVectors
 * is found it fills the profile shape, category and dimensions. It reports whether any data was
 * found.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Processors.CuttingElementProcessors;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Revit.Extentions.Common.StorageClasses;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers
{
    public class IfcInsertElementDataCachedProvider : IIfcInsertElementDataProvider
    {
        private CoBimCoreManager _coCore;
        private IValueProvider<ElementPairAndCuttingElement, InsertElementData> _provider;

        /// <summary>
        /// Null entries are kept but not served, so a failed lookup is retried on the next call.
        /// </summary>
        private Dictionary<string, InsertElementData> _cached = new Dictionary<string, InsertElementData>();

        public IfcInsertElementDataCachedProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
            _provider = new IfcInsertElementDataProvider(coCore);
        }

        /// <summary>
        /// Returns true whenever data exists, even without WHVectors, in which case profile shape,
        /// category and dimensions are left as they were.
        /// </summary>
        public bool FillIfcElementData(ElementPairAndCuttingElement args)
        {
            args.Ce.IFCElementData = Provide(args);

            if (args.Ce.IFCElementData is null)
            {
                args.Pair.ExcludeCategory = Enums.ExcludeCategory.NotSupportedElement;
                args.Pair.ExcludeReason = Enums.ExcludeReason.NotSupportedCuttingElement;
            }
            else
            {
                if (args.Ce.IFCElementData.WHVectors is not null)
                {
                    // Round maps to 0 and any other shape maps to 1; this is set before the
                    // category lookup, which receives the whole cutting element.
                    if (args.Ce.IFCElementData.Shape == FenteTia.Revit.Extentions.Common.StorageClasses.Shape.Round)
                    {
                        args.Ce.ProfileShape = 0;
                    }
                    else
                    {
                        args.Ce.ProfileShape = 1;
                    }

                    args.Ce.ElementCategory = GlobalParametersOpenings.GetElementCategoryEnumByCutElement(args.Ce, args.Pair.ElementForm);
                    // Dimensions are filled last, after the profile shape and category have been
                    // set on the element.
                    args.Ce.Dimensions = _coCore.BimParser.DimensionsInfoCachedProvider.Provide(args.Ce);
                }
            }

            if (args.Ce.IFCElementData is null)
            {
                return false;
            }
            return true;
        }

        public InsertElementData Provide(ElementPairAndCuttingElement item)
        {
            if (_cached.ContainsKey(item.Ce.UniqueGuidByLinkInstance))
            {
                if (_cached[item.Ce.UniqueGuidByLinkInstance] is not null)
                {
                    return _cached[item.Ce.UniqueGuidByLinkInstance];
                }
            }

            var result = _provider?.Provide(item);

            _cached[item.Ce.UniqueGuidByLinkInstance] = result;

            return result;

        }
    }
}
