/*
 * Holds the datum for a framing or column host. It keeps a flat face list, the transform that came
 * with the symbol geometry, the location curve and bounding planes, all set by a provider such as
 * StructuralFramingDatumProvider. IsValid reports whether every face still yields a normal.
 */
using System;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.ElementExtentions;
using FenteTia.Geometry;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models
{
    public class StructuralColumnDatumInfo : IHostDatumInfo
    {
        public DocumentInfo DocInfo { get; set; }
        public Element E { get; set; }

        public List<FaceInfo> Faces { get; set; } = new List<FaceInfo>();
        /// <summary>
        /// Starts as identity, so a datum built without an explicit transform treats face geometry
        /// as already in model coordinates.
        /// </summary>
        public Transform SymbolGeometryTransform { get; set; } = Transform.Identity;

        public FrameVectorBase Vectors { get; set; }
        public Dictionary<string, object> AdditionalData { get; set; } = new Dictionary<string, object>();

        public Curve LC { get; set; }
        public BoundingPlanes Bp { get; set; }

        /// <summary>
        /// With an empty Faces list this returns true. Any null normal, or any exception while
        /// reading normals, returns false.
        /// </summary>
        public bool IsValid()
        {
            bool isValid = true;

            try
            {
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
