/*
 * Builds the starting JoinOpeningInsertionData for a group of openings that are about to be
 * merged. It takes the host from the first pair that has a host element and gathers the location
 * point of each usable opening. It also resolves the host face the openings sit on, with its
 * normal, and picks a level from the mean point elevation. InsertionInfoProvider calls this first
 * and fills the remaining fields on the returned object.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData
{
    public class InitialJoinInfoProvider : IInitialJoinInfoProvider
    {
        CoBimCoreManager _docH;
        
        public InitialJoinInfoProvider(CoBimCoreManager docH)
        {
            _docH = docH;
        }
        /// <summary>
        /// Returns null when no pair has a host element or no pair yields a location point. Any
        /// exception, such as the cast of a non-FamilyInstance element while the face is still
        /// unknown, is swallowed and also gives null.
        /// </summary>
        public JoinOpeningInsertionData Provide(List<ElementPair> elementPairs)
        {
            JoinOpeningInsertionData result = null;
            try
            {
                // Only this first host is used: face, level and Host all come from it, even if
                // other pairs name a different host.
                var host = elementPairs.Where(x=>x.HostElement?.oElement != null).Select(x=>x.HostElement).FirstOrDefault();

                if (host != null)
                {
                    var allLocationPoints = new List<XYZ>();

                    Face face = null;
                    Reference refFace = null;
                    XYZ normal = null;
                    
                    foreach (var elementPair in elementPairs)
                    {
                        if (elementPair == null || elementPair.oElement == null)
                            continue;

                        var lp = elementPair.CurrentLP;

                        if (lp == null)
                            continue;
                        
                        allLocationPoints.Add(lp);

                        // The face is sought only until one resolves, so later pairs are tried
                        // while earlier references give none; the normal is computed once.
                        if (face == null)
                        {
                            refFace = ((FamilyInstance)elementPair.oElement).HostFace;

                            // For a host in a linked model, the face reference becomes a link
                            // reference before it is resolved, and the normal is mapped into
                            // main-document coordinates.
                            if (host.DocInfo.LinkDocInst != null)
                            {
                                refFace = refFace.CreateReferenceInLink();
                            }

                            if (refFace != null)
                            {
                                var faceObject = host.oElement.GetGeometryObjectFromReference(refFace) as Face;
                                
                                if (normal == null)
                                {
                                    normal = faceObject.GetNormal();
                                    if (host.DocInfo.LinkDocInst != null)
                                    {
                                        normal = host.DocInfo.OfVectorInMainDocument(normal);
                                    }
                                }
                                
                                if (faceObject != null)
                                {
                                    face = faceObject;
                                }
                            }
                        }
                    }

                    if (!allLocationPoints.IsNullOrEmptyIList())
                    {
                        // Example: points at Z 3.0, 3.2 and 3.4 give 9.6 / 3 = 3.2, which is
                        // looked up as a level in the host element's document.
                        var level = allLocationPoints.Sum(p => p.Z) / allLocationPoints.Count;
                        var levelLocal = level.GetLevelByElevation(false, host.oElement.Document);

                        result = new JoinOpeningInsertionData()
                        {
                            FaceReference = refFace,
                            F = face,
                            N = normal,
                            L = levelLocal,
                            HostDocInfo = host.DocInfo,
                            Host = ElementAndDocInstance.Create(host.oElement, host.DocInfo),
                            Pairs = elementPairs
                        };
                    }
                }
                    
            }
            catch { }

            return result;
        }
    }
}
