using System.Collections.Generic;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using Autodesk.Revit.DB;
using FenteTia.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Domain.DataStructures.HostDatum
{
    /// <summary>
    /// Дата расчета плоского хост-объекта.
    /// </summary>
    public class PlanarHostObjectDatumInfo : IHostDatumInfo
    {
        /// <summary>
        /// Элемент.
        /// </summary>
        public IBimElement E { get; set; }

        /// <summary>
        /// Габарит.
        /// </summary>
        private BoundingPlanes _bp { get; set; }

        /// <summary>
        /// Bp.
        /// </summary>
        public BoundingPlanes Bp
        {
            // Built lazily on first read; a null result is not cached, so a failed parse runs
            // again on each read.
            get
            {
                if (_bp == null)
                {
                    _bp = GetBoundingPlanes();
                }

                return _bp;
            }
            set => _bp = value;
        }

        /// <summary>
        /// Внешние грани.
        /// </summary>
        public List<FaceInfo> ExteriorFaces { get; set; } = new List<FaceInfo>();

        /// <summary>
        /// Внутренние грани.
        /// </summary>
        public List<FaceInfo> InteriorFaces { get; set; } = new List<FaceInfo>();

        /// <summary>
        /// Бэкингфилд для хранения грани.
        /// </summary>
        public List<FaceInfo> _faces = new List<FaceInfo>();

        /// <summary>
        /// Внутренние и внешбние грани.
        /// </summary>
        public List<FaceInfo> Faces
        {
            get
            {
                // The list is rebuilt from exterior then interior faces on every read, so a value
                // set through the setter is overwritten and the returned list changes on the next
                // read.
                _faces.Clear();
                _faces.AddRange(ExteriorFaces);
                _faces.AddRange(InteriorFaces);

                return _faces;
            }
            set => _faces = value;
        }

        /// <summary>
        /// Вектора.
        /// </summary>
        public FrameVectorBase Vectors { get; set; }

        /// <summary>
        /// Базовая кривая.
        /// </summary>
        public Curve LC { get; set; }

        /// <summary>
        /// Объединенная форма.
        /// </summary>
        public Solid JoinedSolid { get; set; }

        /// <summary>
        /// Дополнительные данные.
        /// </summary>
        public Dictionary<string, object> AdditionalData { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Возвращает габарит.
        /// </summary>
        /// <returns></returns>
        public BoundingPlanes GetBoundingPlanes()
        {
            BoundingPlanes bp = null;
            try
            {
                if (_bp != null)
                {
                    bp = _bp;
                }
                else if (!CollectionUtils.IsNullOrEmptyIList(Faces) && Vectors != null)
                {
                    // Bounds need both faces and vectors; without them, or when parsing throws,
                    // the method returns null.
                    bp = new BoundingPlanesParser().Parse(Vectors.GetPV(Vectors.Normal), Faces);
                }
            }
            catch
            {
                // ignored
            }

            return bp;
        }

        /// <summary>
        /// Получает является ли расчет валидным.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            var result = true;
            try
            {
                // This reads Faces, so it checks the current exterior and interior faces and is
                // vacuously valid when there are none.
                foreach (var f in Faces)
                {
                    // A face with no normal cannot be used for placement, so one such face makes
                    // the whole datum invalid.
                    if (FaceUtils.GetNormal(f.F) == null)
                    {
                        result = false;
                        break;
                    }
                }
            }
            catch (System.Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Возвращает грани для слоя.
        /// </summary>
        /// <param name="layer">Слой.</param>
        /// <returns></returns>
        public List<FaceInfo> GetLayerFaces(LayerType layer)
        {
            switch (layer)
            {
                case LayerType.Core:
                case LayerType.CoreBoundary:
                    return ExteriorFaces;
                case LayerType.Finish1:
                case LayerType.Finish2:
                    return InteriorFaces;
                default:
                    // Unknown layers get a fresh empty list, so adding to it does not change the
                    // stored faces.
                    return new List<FaceInfo>();
            }
        }
    }

}
