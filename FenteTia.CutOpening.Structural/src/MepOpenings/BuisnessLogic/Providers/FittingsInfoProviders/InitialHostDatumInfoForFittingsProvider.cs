/*
 * Derives, for a group of fitting cutting elements in a host, the width and height vectors of one
 * fitting connector, the host normal that connector was matched to, and the host's two opposite
 * faces for that normal. Provide fetches the cached host datum for the pair. DefineWhVectors finds
 * candidate host normals at the fittings' combined solid center and chooses a connector.
 * LookupFrontBackFaces then builds the faces for the chosen normal. Each step catches its own
 * exceptions and yields null or an empty list, so any failure makes Provide return null.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.ElementExtentions.Extensions;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.MepUtils.MepExtensionMethods;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.PairsParsing;
using FenteTia.Revit.Extentions.InsertElements.InsertElements;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.Providers.FittingsInfoProviders
{
    /// <summary>
    /// Final result: the chosen connector's vectors and host normal, with the faces found along
    /// that normal and its opposite.
    /// </summary>
    public class InitialHostDatumInfoForFittingsResult
    {
        public WHVectorsSearchResult WhVectorsResult { get; private set; }
        public List<Face> FrontBackFaces { get; private set; }

        public InitialHostDatumInfoForFittingsResult(WHVectorsSearchResult whVectorsResult, List<Face> frontBackFaces)
        {
            WhVectorsResult = whVectorsResult;
            FrontBackFaces = frontBackFaces;
        }
    }

    /// <summary>
    /// Intermediate pairing of a connector with the host normal it was matched against; HostNormal
    /// is in the pair's transformed space.
    /// </summary>
    public class ConnectorSearchResult
    {
        public Connector C { get; private set; }
        public XYZ HostNormal { get; private set; }
        public ConnectorSearchResult(Connector c, XYZ hostNormal)
        {
            C = c;
            HostNormal = hostNormal;
        }
    }
    /// <summary>
    /// WhVectors comes straight from the connector's coordinate system, while HostNormal is in the
    /// pair's transformed space.
    /// </summary>
    public class WHVectorsSearchResult
    {
        public MepCurveWHVectors WhVectors { get; private set; }
        public XYZ HostNormal { get; private set; }
        public WHVectorsSearchResult(MepCurveWHVectors whVectors, XYZ hostNormal)
        {
            WhVectors = whVectors;
            HostNormal = hostNormal;
        }
    }

    public class InitialHostDatumInfoForFittingsProvider
    {
        /// <summary>
        /// Supplies the cached host datum provider and the pair point and vector transforms used by
        /// every lookup below.
        /// </summary>
        CoBimCoreManager _coCore;

        public InitialHostDatumInfoForFittingsProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
        }

        /// <summary>
        /// Any null or empty intermediate leaves result null. args must come from the list
        /// constructor: with the single-element constructor CuttingElements is null, FindAll throws
        /// inside DefineWhVectors, and the result is null.
        /// </summary>
        public InitialHostDatumInfoForFittingsResult Provide(ElementPairAndCuttingElement args)
        {
            InitialHostDatumInfoForFittingsResult result = null;
            try
            {
                IHostDatumInfo hostDatum = _coCore.BimParser.HostDatumInfoProviderCached.Provide(args.Pair);
                if (hostDatum != null)
                {
                    WHVectorsSearchResult searchResult = DefineWhVectors(hostDatum, args.Pair, args.CuttingElements);
                    if (searchResult != null)
                    {
                        var frontBackFaces = LookupFrontBackFaces(hostDatum, searchResult.HostNormal);
                        if (!frontBackFaces.IsNullOrEmptyIList())
                        {
                            result = new InitialHostDatumInfoForFittingsResult(searchResult, frontBackFaces);
                        }
                    }
                }
            }
            catch (Exception) { }
            return result;
        }

        /// <summary>
        /// Framing hosts and straight host objects take the planes of Bp that face hostNormal and
        /// its negation, each turned into a 10000 by 10000 planar face. Arc hosts use two stored
        /// faces. Other datum kinds give an empty list.
        /// </summary>
        private List<Face> LookupFrontBackFaces(IHostDatumInfo hostDatum, XYZ hostNormal)
        {
            List<Face> faces = new List<Face>();
            try
            {
                if (GlobalParametersOpenings.IsHostStructuralFramingElement(hostDatum.E))
                {
                    faces.Add(hostDatum.Bp.FindPlaneByNormal(hostNormal).ConvertToPlanarFace(10000, 10000));
                    faces.Add(hostDatum.Bp.FindPlaneByNormal(hostNormal.Negate()).ConvertToPlanarFace(10000, 10000));
                }
                else
                {
                    HostObjectDatumInfo hostObject = hostDatum as HostObjectDatumInfo;
                    if (hostObject != null)
                    {
                        // Curved hosts read the stored exterior and interior faces instead of
                        // planes from Bp, and ignore hostNormal.
                        if (hostObject.LC is Arc)
                        {
                            // A missing entry in AdditionalData makes the indexer throw, and the
                            // list is then returned empty.
                            faces.Add(hostObject.AdditionalData["ExteriorCurvePlaneNearlyUnbound"] as Face);
                            faces.Add(hostObject.AdditionalData["InteriorCurvePlaneNearlyUnbound"] as Face);
                        }
                        else if (hostObject.Vectors?.Normal != null)
                        {
                            // The face along hostNormal is added first and the opposite face
                            // second, so list order is front then back.
                            faces.Add(hostObject.Bp.FindPlaneByNormal(hostNormal).ConvertToPlanarFace(10000, 10000));
                            faces.Add(hostObject.Bp.FindPlaneByNormal(hostNormal.Negate()).ConvertToPlanarFace(10000, 10000));
                        }
                    }
                }
            }
            catch(Exception) { faces.Clear(); }

            // An exception after the first Add clears the list, so a failed lookup never returns a
            // single face.
            return faces;
        }

        /// <summary>
        /// Only fitting elements are used. Their connectors are searched against the host normals,
        /// and the winner's BasisX, BasisY and BasisZ become width, height and basis vector,
        /// untransformed, with the connector kept for later use.
        /// </summary>
        private WHVectorsSearchResult DefineWhVectors(IHostDatumInfo hostDatum, ElementPair pair, List<CuttingElement> cuttingElements)
        {
            WHVectorsSearchResult result = null;
            try
            {
                var fittings = cuttingElements.FindAll(x => GlobalParametersOpenings.IsFittingCuttingElement(x.oElement)).Select(x => x.oElement).ToList();
                if (!fittings.IsNullOrEmptyIList())
                {
                    // A null combined center from the fittings' solids ends the search with a null
                    // result.
                    XYZ combinedCenter = fittings.ComputeCenterBySolids();
                    if (combinedCenter != null)
                    {
                        // The center goes through the pair's point transform before normals are
                        // derived, because the arc case uses it to get a radial direction.
                        combinedCenter = _coCore.BimParser.TransformPairPointFunc(pair, combinedCenter);
                        var normals = GetHostNormals(hostDatum, combinedCenter);
                        if (!normals.IsNullOrEmptyIList())
                        {
                            List<Connector> allConnectors = fittings.GetConnectors();

                            var resultConnector = LookupForConnector(pair, allConnectors, normals);
                            if (resultConnector != null)
                            {
                                result = new WHVectorsSearchResult(new MepCurveWHVectors(resultConnector.C.CoordinateSystem.BasisX, resultConnector.C.CoordinateSystem.BasisY)
                                {
                                    BasisVector = resultConnector.C.CoordinateSystem.BasisZ,
                                    Connector = resultConnector.C
                                }, 
                                resultConnector.HostNormal);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            return result;
        }

        /// <summary>
        /// Runs three passes in order. First, a transformed connector BasisZ equal to a host
        /// normal. Second, a match in either direction within 0.0001, where the normal becomes the
        /// negated transformed BasisZ. Third, the smallest angle over every normal.
        /// </summary>
        private ConnectorSearchResult LookupForConnector(
            ElementPair pair, 
            List<Connector> allConnectors, 
            List<XYZ> normals)
        {
            ConnectorSearchResult result = null;
            try
            {
                XYZ resultNormal = null;

                Connector c = FindConnectorByLoopingNormals(pair, normals, allConnectors);

                if (c == null)
                {
                    // Example: host normal (1,0,0) and transformed BasisZ (-1,0,0) fail the first
                    // pass, match here, and resultNormal is (1,0,0) again.
                    c = FindConnectorByLoopingNormals(pair, normals, allConnectors, inAnyDir: true);
                    if (c != null)
                    {
                        resultNormal = _coCore.BimParser.TransformPairVecFunc(pair, c.CoordinateSystem.BasisZ).Negate();
                    }
                }

                // The fallback asks for each normal's closest connector and keeps the pair with
                // the smallest angle overall. Strict < keeps the earlier normal on ties.
                if (c == null)
                {
                    double minAngleToNormal = double.MaxValue;
                    foreach (var n in normals)
                    {
                        Connector cBySmallestAngleToNormal = FindConnectorBySmallestAngleToNormal(pair, allConnectors, n);
                        if (cBySmallestAngleToNormal != null)
                        {
                            // The winner's angle is recomputed for this normal so it can be
                            // compared across normals.
                            double angleBtwN = _coCore.BimParser.TransformPairVecFunc(pair, cBySmallestAngleToNormal.CoordinateSystem.BasisZ).GetSmallestAngle(n);
                            if (angleBtwN < minAngleToNormal)
                            {
                                minAngleToNormal = angleBtwN;
                                c = cBySmallestAngleToNormal;
                                resultNormal = n;
                            }
                        }
                    }
                }

                if(c != null)
                {
                    // resultNormal is still null only after a first-pass match, where the
                    // transformed BasisZ equals a host normal.
                    if(resultNormal == null)
                        resultNormal = _coCore.BimParser.TransformPairVecFunc(pair, c.CoordinateSystem.BasisZ);

                    result = new ConnectorSearchResult(c, resultNormal);
                }
            }
            catch (Exception) { }
            return result;
        }

        /// <summary>
        /// Normals form the outer loop, so an earlier normal outranks connector order. For framing
        /// hosts the order is width, -width, height, -height. With inAnyDir the direction-free test
        /// runs before the exact one. An exception returns null.
        /// </summary>
        private Connector FindConnectorByLoopingNormals(ElementPair pair, List<XYZ> normals, List<Connector> connectors, bool inAnyDir = false)
        {
            try
            {
                foreach (var n in normals)
                {
                    foreach (var c in connectors)
                    {
                        if (inAnyDir && n.AreEqualInAnyDirection(_coCore.BimParser.TransformPairVecFunc(pair, c.CoordinateSystem.BasisZ), 0.0001))
                        {
                            return c;
                        }

                        if (n.AreEqual(_coCore.BimParser.TransformPairVecFunc(pair, c.CoordinateSystem.BasisZ)))
                        {
                            return c;
                        }
                    }
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// A linear scan where strict &lt; keeps the first connector on ties. An empty list returns
        /// null.
        /// </summary>
        private Connector FindConnectorBySmallestAngleToNormal(ElementPair pair, List<Connector> connectors, XYZ n)
        {
            Connector result = null;

            try
            {
                double minAngleToNormal = double.MaxValue;
                foreach (var conCoordinateSys in connectors)
                {
                    double angleBtwN = _coCore.BimParser.TransformPairVecFunc(pair, conCoordinateSys.CoordinateSystem.BasisZ).GetSmallestAngle(n);
                    if (angleBtwN < minAngleToNormal)
                    {
                        minAngleToNormal = angleBtwN;
                        result = conCoordinateSys;
                    }
                }
            }
            catch(Exception) { }

            return result;
        }

        /// <summary>
        /// Framing hosts give four normals (±width, ±height side vectors). Arc host objects give
        /// one radial normal. Other host objects give their stored normal. Anything else gives an
        /// empty list, and an exception gives null.
        /// </summary>
        private List<XYZ> GetHostNormals(IHostDatumInfo hostDatum, XYZ combinedCenter)
        {
            var hostNormals = new List<XYZ>();

            try
            {
                if (GlobalParametersOpenings.IsHostStructuralFramingElement(hostDatum.E))
                {
                    XYZ widthVector = null;
                    XYZ heigthVector = null;
                    hostDatum.E.GetSideVectors(ref widthVector, ref heigthVector);

                    hostNormals.Add(widthVector);
                    hostNormals.Add(widthVector.Negate());
                    hostNormals.Add(heigthVector);
                    hostNormals.Add(heigthVector.Negate());
                }
                else
                {
                    HostObjectDatumInfo hostObject = hostDatum as HostObjectDatumInfo;
                    if (hostObject != null)
                    {
                        var arc = hostObject.LC as Arc;
                        if (arc != null)
                        {
                            // For curved walls the normal depends on where the fittings are: the
                            // horizontal unit vector from arc center to combined center.
                            var toCenter = arc.Center.GetVector(combinedCenter);
                            // Z is zeroed so the normal stays horizontal. Example: arc center
                            // (0,0,0) and combined center (3,4,7) give (3,4,0), normalized to
                            // (0.6,0.8,0).
                            hostNormals.Add(new XYZ(toCenter.X, toCenter.Y, 0).Normalize());
                        }
                        else if (hostObject.Vectors?.Normal != null)
                        {
                            hostNormals.Add(hostObject.Vectors.Normal);

                        }
                    }
                }
            }
            catch (Exception) { return null; }

            return hostNormals;
        }
    }
}
