using System.Collections.Generic;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Geometry;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Domain.DataStructures.HostDatum
{
    /// <summary>
    /// Описывает дату расчета колонны каркаса.
    /// </summary>
    public class StructuralColumnDatumInfo : IHostDatumInfo
    {
        /// <summary>
        /// Элемент.
        /// </summary>
        public IBimElement E { get; set; }

        /// <summary>
        /// Габарит.
        /// </summary>
        public BoundingPlanes Bp {get; set; }

        /// <summary>
        /// Грани.
        /// </summary>
        public List<FaceInfo> Faces { get; set; } = new List<FaceInfo>();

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
        public Dictionary<string,object> AdditionalData { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Преобразованная матрица
        /// </summary>
        public Transform SymbolGeometryTransform { get; set; } = Transform.Identity;

        /// <summary>
        /// Получает является ли расчет валидным.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            var result = true;
            try
            {
                // An empty face list passes, so a column with no faces counts as valid.
                foreach (var f in Faces)
                {
                    // One face whose normal cannot be found, or any exception, makes the column
                    // datum invalid.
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
    }
}
