/*
 * Extends the planar host datum with exterior and interior cylindrical faces and picks one of them
 * for a given layer type. Core and CoreBoundary map to the exterior face. Finish1, Finish2 and
 * every other layer type map to the interior face. The result is null only when the chosen face
 * was never set.
 */
namespace FenteTia.CutOpening.Domain.DataStructures.HostDatum
{
    using FenteTia.ElementUtils;

    using Autodesk.Revit.DB;

    public class ArcWallDatumInfo : PlanarHostObjectDatumInfo
    {
        /// <summary>
        ///     Внешняя арковая грань.
        /// </summary>
        public CylindricalFace ExteriorUnboundFace { get; set; }

        /// <summary>
        ///     Внутренняя арковая грань.
        /// </summary>
        public CylindricalFace InteriorUnboundFace { get; set; }

        /// <summary>
        ///     Возвращает арк грань относительно слоя.
        /// </summary>
        /// <param name="layerType">Тип слоя.</param>
        /// <returns></returns>
        public CylindricalFace GetUnboundCylindricalFace(LayerType layerType)
        {
            switch (layerType)
            {
                case LayerType.Core:
                case LayerType.CoreBoundary:
                    return ExteriorUnboundFace;
                case LayerType.Finish1:
                case LayerType.Finish2:
                    return InteriorUnboundFace;
                // Unlisted layer types fall back to the interior face, unlike GetLayerFaces in the
                // planar base class, which returns an empty list for them.
                default:
                    return InteriorUnboundFace;
            }
        }
    }
}
