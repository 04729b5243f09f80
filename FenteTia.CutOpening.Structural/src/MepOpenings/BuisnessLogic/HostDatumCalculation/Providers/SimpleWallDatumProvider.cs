/*
 * Builds a HostObjectDatumInfo for a wall from an ElementPair. It reads the interior and exterior
 * layer faces, and only when both lists are non-empty does it fill in the document info, the
 * element, the frame vectors, the location curve and the host thickness. Any exception is
 * swallowed and reported as null.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Geometry;
using FenteTia.Utilities.GenericUtils;
using FenteTia.GeometryAnalyzer.Utils;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using FenteTia.Utilities;
using FenteTia.GeometryAnalyzer.GeometryParsers;
using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Providers
{
    /// <summary>
    /// Datum provider for straight walls. Unlike the arc provider, it does not normalise which side
    /// counts as exterior, and it adds no curve or plane entries to AdditionalData.
    /// </summary>
    public class SimpleWallDatumProvider : IHostDatumProvider, IValueProvider<ElementPair, IHostDatumInfo>
    {
        private CoBimCoreManager _docH;
        private IValueProvider<Element, FrameVectorBase> _hostVectorsProvider;

        public SimpleWallDatumProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            // The chained vector provider is built once per provider instance and reused for every
            // host passed to Provide.
            _hostVectorsProvider = new FenteTia.GeometryAnalyzer.Providers.FrameVectorsProviders.HostObjectFrameVectorsProviderChainedFactory().Construct();
        }

        /// <summary>
        /// Returns null when the host element is missing, when either face list is null or empty,
        /// or when any call throws.
        /// </summary>
        public IHostDatumInfo Provide(ElementPair item)
        {
            try
            {
                if(item?.HostElement?.oElement != null)
                {
                    List<FaceInfo> facesInterior = FaceInfo.GetFacesInfo(item?.HostElement?.oElement as HostObject, LayerType.Interior);
                    List<FaceInfo> facesExterior = FaceInfo.GetFacesInfo(item?.HostElement?.oElement as HostObject, LayerType.Exterior);

                    // Both sides are required because the datum's Faces property joins
                    // ExteriorFaces and InteriorFaces. A wall with faces on only one side yields
                    // null rather than a half-filled datum.
                    if (!CollectionUtils.IsNullOrEmptyIList(facesInterior) && !CollectionUtils.IsNullOrEmptyIList(facesExterior))
                    {
                        // Here LC is the location curve taken directly, not the copy that the arc
                        // provider stores.
                        HostObjectDatumInfo hostObjectDatumInfo = new HostObjectDatumInfo()
                        {
                            DocInfo = item.HostElement.DocInfo,
                            E = item.HostElement.oElement,
                            Vectors = _hostVectorsProvider.Provide(item.HostElement.oElement),
                            InteriorFaces = facesInterior,
                            ExteriorFaces = facesExterior,
                            LC = LocationUtils.GetLocationCurveCurve(item.HostElement.oElement)
                        };
                        (hostObjectDatumInfo as IHostDatumInfo).AdditionalData["HostThickness"] = HostObjectUtilities.GetThickness(item.HostElement.oElement as HostObject);

                        // Bp is left unset here. The datum computes it from Faces and Vectors on
                        // first read.
                        return hostObjectDatumInfo;
                    }
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Nothing is cached inside this provider, so this method and RemoveItem have nothing to
        /// clear.
        /// </summary>
        public void ClearCache()
        {

        }

        public void RemoveItem(string guid)
        {
           
        }
    }
}
