/*
 * Holds the datum for a layered host such as a wall or a floor. It keeps exterior and interior
 * face lists, frame vectors, the location curve and free-form extra data under string keys. Faces
 * is rebuilt from the two face lists on every read. Bounding planes are built lazily from those
 * faces and the vectors' normal the first time Bp is read, unless a value was assigned earlier.
 * IsValid reports whether every face still yields a normal.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.ElementExtentions;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Utilities;
using FenteTia.GeometryAnalyzer.Utils;
using FenteTia.Geometry;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models
{
    public class HostObjectDatumInfo : IHostDatumInfo
    {
        public DocumentInfo DocInfo { get; set; }
        public Element E { get; set; }

       
        /// <summary>
        /// Backing store for Bp. It stays null while bounding planes can't be built, so every read
        /// of Bp retries the build.
        /// </summary>
        private BoundingPlanes _bp {get;set;}
        public BoundingPlanes Bp 
        { 
            get
            {
                if(_bp == null)
                {
                    _bp = GetBoundingPlanes();
                }
                return _bp;
            }
            set => _bp = value;
        }

        public List<FaceInfo> ExteriorFaces { get; set; } = new List<FaceInfo>();
        public List<FaceInfo> InteriorFaces { get; set; } = new List<FaceInfo>();
        public List<FaceInfo> _faces = new List<FaceInfo>();
        /// <summary>
        /// Each read clears the shared _faces list and refills it with ExteriorFaces first, then
        /// InteriorFaces. A list obtained from an earlier read therefore changes when Faces is read
        /// again.
        /// </summary>
        public List<FaceInfo> Faces { 
            get
            {
                _faces.Clear();
                _faces.AddRange(ExteriorFaces);
                _faces.AddRange(InteriorFaces);
                return _faces;
            }
            set => _faces = value;    
        }
        public Dictionary<string, object> AdditionalData { get; set; } = new Dictionary<string, object>();

        public FrameVectorBase Vectors { get; set; }

        public Curve LC { get; set; }

        /// <summary>
        /// Returns the cached _bp when it is set. Otherwise it builds planes from Faces and the
        /// plane vector for Vectors.Normal. The result is null when there are no faces, when
        /// Vectors is null or when the build throws.
        /// </summary>
        public BoundingPlanes GetBoundingPlanes()
        {
            BoundingPlanes boundingPlanes = null;
            try
            {
                if(_bp != null)
                {
                    boundingPlanes = _bp;
                }
                else if (!CollectionUtils.IsNullOrEmptyIList(Faces) && Vectors != null)
                {
                    boundingPlanes = BoundingPlanesUtils.CreateBoundingPlanes(Faces, Vectors.GetPV(Vectors.Normal));
                }
            }
            catch
            {
            }

            return boundingPlanes;
        }

        /// <summary>
        /// Returns true for empty face lists. It returns false as soon as one face gives a null
        /// normal or reading a normal throws.
        /// </summary>
        public bool IsValid()
        {
            bool isValid = true;

            try
            {
                // Faces is rebuilt from ExteriorFaces and InteriorFaces, so every face is checked
                // whether or not Faces was read before.
                foreach (var f in Faces)
                {
                    if (f.F.GetNormal() is null)
                    {
                        isValid = false;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                isValid = false;
            }

            return isValid;
        }
    }
}
