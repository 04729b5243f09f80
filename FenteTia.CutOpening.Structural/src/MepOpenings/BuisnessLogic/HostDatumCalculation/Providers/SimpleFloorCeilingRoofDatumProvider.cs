/*
 * Builds a HostObjectDatumInfo for flat horizontal hosts. Bottom layer faces become InteriorFaces
 * and top layer faces become ExteriorFaces, with frame vectors from the chained vectors factory
 * and the host thickness under "HostThickness". No location curve is set and no side swap is done,
 * so LC stays null. Bounding planes are left to HostObjectDatumInfo, which builds them lazily from
 * these faces and vectors. Provide returns null when either face list is empty or when any step
 * throws. There is no cache to clear.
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
    public class SimpleFloorCeilingRoofDatumProvider : IHostDatumProvider, IValueProvider<ElementPair, IHostDatumInfo>
    {
        private CoBimCoreManager _docH;
        private IValueProvider<Element, FrameVectorBase> _hostVectorsProvider;

        public SimpleFloorCeilingRoofDatumProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            // Built once per provider instance and reused for every host passed to Provide.
            _hostVectorsProvider = new FenteTia.GeometryAnalyzer.Providers.FrameVectorsProviders.HostObjectFrameVectorsProviderChainedFactory().Construct();
        }

        public IHostDatumInfo Provide(ElementPair item)
        {
            try
            {
                if (item?.HostElement?.oElement != null)
                {
                    List<FaceInfo> facesBottom = FaceInfo.GetFacesInfo(item?.HostElement?.oElement as HostObject, LayerType.Bottom);
                    List<FaceInfo> facesTop = FaceInfo.GetFacesInfo(item?.HostElement?.oElement as HostObject, LayerType.Top);

                    // A host missing either the top or the bottom faces gets no datum, and null is
                    // returned.
                    if (!CollectionUtils.IsNullOrEmptyIList(facesBottom) && !CollectionUtils.IsNullOrEmptyIList(facesTop))
                    {
                        // The face mapping is fixed: bottom is "Interior" and top is "Exterior".
                        // The combined Faces list therefore puts the top faces first.
                        HostObjectDatumInfo hostObjectDatumInfo = new HostObjectDatumInfo()
                        {
                            DocInfo = item.HostElement.DocInfo,
                            E = item.HostElement.oElement,
                            Vectors = _hostVectorsProvider.Provide(item.HostElement.oElement),
                            InteriorFaces = facesBottom,
                            ExteriorFaces = facesTop
                        };
                        (hostObjectDatumInfo as IHostDatumInfo).AdditionalData["HostThickness"] = HostObjectUtilities.GetThickness(item.HostElement.oElement as HostObject);

                        return hostObjectDatumInfo;
                    }
                }
            }
            catch
            {

            }

            return null;
        }

        public void ClearCache()
        {

        }

        public void RemoveItem(string guid)
        {
           
        }
    }
}
