/*
 * Replaces a group of openings with one joined opening inside a sub-transaction. It first picks a
 * family symbol, preferring one the group already uses, then obtains insertion data and deletes
 * the original elements. It then places the new instance and fills a new ElementPair with vectors,
 * sizes, insertion points, a cutting line, flattened sub-openings, copied parameters and depth.
 * Only a successful placement reaches CommitSubTransaction(). A null placement or an exception
 * outside the symbol lookup ends through CommitSubTransaction(true) instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.Common.ValueCopier;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.StorageClasses;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using FenteTia.CutOpening.Structural.Services.Providers;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.OpeningPlace;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Join
{
    public class OpeningsJoiner : IOpeningsJoiner
    {
        private CoBimCoreManager _coCore;
        private IValueProvider<Document, FamilySymbol> _newOpeningSymbolProvider;
        private IValueProvider<JoinOpeningInsertionData, FenteTia.GeometryAnalyzer.Models.BoundaryPoints> _joinedOpeningBoundaryProvider;
        private IValueProvider<List<ElementPair>, JoinOpeningInsertionData> _insertionInfoProvider;
        
        IValueProvider<JoinOpeningInsertionData, FamilyInstance> _openingPlacer;
        private IValueCopier<List<ElementPair>, ElementPair> _parametersCopier;

        public OpeningsJoiner(CoBimCoreManager coCore, IValueProvider<Document, FamilySymbol> newOpeningSymbolProvider, IValueProvider<List<ElementPair>, JoinOpeningInsertionData> insertionInfoProvider,
            IValueProvider<JoinOpeningInsertionData, FamilyInstance> openingPlacer, IValueCopier<List<ElementPair>, ElementPair> parametersCopier)
        {
            _coCore = coCore;
            _newOpeningSymbolProvider = newOpeningSymbolProvider;
            _insertionInfoProvider = insertionInfoProvider;
            _openingPlacer = openingPlacer;
            _parametersCopier = parametersCopier;
        }

        public ElementPair Provide(List<ElementPair> openings)
        {
            return JoinOpenings(openings);
        }

        /// <summary>
        /// Returns null when no symbol is found, no insertion data is produced or placement yields
        /// no instance.
        /// </summary>
        ElementPair JoinOpenings(List<ElementPair> openingPairs)
        {
            
            ElementPair newOpening = null;
            try
            {
                FamilySymbol symbol = null;
                try
                {
                    // Reuses the symbol of the first member whose family-and-type text contains
                    // "rectangular" in any letter case, provided its element is a FamilyInstance.
                    symbol = (openingPairs.Find(x => x.FamilyAndType.ToLower().Contains("rectangular"))?.oElement as FamilyInstance)?.Symbol;
                    if (symbol == null)
                    {
                        // Otherwise the first member's text is split on ':' and used only when
                        // there are exactly two parts. The lookup, within the first member's
                        // category, first replaces Round with Rectangular in the type name only,
                        // then in both names. For example "Opening Round : Round 200" tries
                        // "Opening Round" with "Rectangular 200", then "Opening Rectangular" with
                        // "Rectangular 200".
                        string[] res = openingPairs[0].FamilyAndType.Split(':');
                        if(res.Length == 2)
                        {
                            symbol = CutDocumentManager.GetOpeningSymbolFamilyAndTypeAndCategory(_coCore.DocH.Doc, res[0].Trim(), res[1].Trim().Replace("Round", "Rectangular"), ((BuiltInCategory)openingPairs[0].oElement.Category.Id.IntOrLong()));
                            if (symbol == null)
                                symbol = CutDocumentManager.GetOpeningSymbolFamilyAndTypeAndCategory(_coCore.DocH.Doc, res[0].Trim().Replace("Round", "Rectangular"), res[1].Trim().Replace("Round", "Rectangular"), ((BuiltInCategory)openingPairs[0].oElement.Category.Id.IntOrLong()));
                        }
                        
                    }
                }
                catch { }

                // Errors in the lookup above are ignored, and the injected default symbol provider
                // is used when no symbol was found.
                if (symbol == null)
                    symbol = _newOpeningSymbolProvider.Provide(_coCore.DocH.Doc);
                
                if(symbol != null)
                {
                    var insertionInfo = _insertionInfoProvider?.Provide(openingPairs);
                    if (insertionInfo != null)
                    {
                        insertionInfo.FS = symbol;

                        _coCore.DocH.StartSubTransaction();
                        // The originals are deleted and the document regenerated before the placer
                        // runs, so placement works on a document that no longer holds them.
                        openingPairs.Select(x => x.oElement).ToList().DeleteElements(_coCore.DocH.Doc);
                        
                        _coCore.DocH.RegenerateDocument();
                        
                        var fi = _openingPlacer?.Provide(insertionInfo);
                        
                        if (fi != null)
                        {
                            newOpening = new ElementPair(fi, insertionInfo.Host);
                            newOpening.PairStateType = Enums.ElementChangeType.None;
                            newOpening.oElement = fi;
                            newOpening.GUID = fi.UniqueId;
                            newOpening.FamilyAndType = fi.GetFamilyAndTypeName();
                            newOpening.Id = fi.Id.IntOrLong();
                            
                            // CalculateNewOpeningVectors
                            newOpening.WidthVector = new XYZPoint(insertionInfo.Boundary.LeftToRightV);
                            newOpening.HeightVector = new XYZPoint(insertionInfo.Boundary.BottomToTop);

                            newOpening.Dimentions = new DimensionsInfo();
                            newOpening.Dimentions.HeightOrOuterDiameter = insertionInfo.Boundary.H;
                            newOpening.Dimentions.WidthOrInnerDiameter = insertionInfo.Boundary.W;
                            
                            newOpening.InsertedDimentions = newOpening.Dimentions;
                            
                            newOpening.CalculatedInsertPoint = new XYZPoint(insertionInfo.Point);
                            newOpening.InsertedPoint = new XYZPoint(fi.GetLocationPointPoint());
                            // end //CalculateNewOpeningVectors
                            
                            // CalculateCuttingElement
                            Autodesk.Revit.DB.XYZ insCurveBP;
                            Autodesk.Revit.DB.XYZ insCurveEP;

                            insCurveBP = fi.GetLocationPointPoint();
                            // The cutting line starts at the instance location and runs one unit
                            // along the cross product of facing and hand orientation, a direction
                            // perpendicular to both. LengthenLine is then called with 20 for each
                            // end.
                            insCurveEP = insCurveBP + fi.FacingOrientation.CrossProduct(fi.HandOrientation).Normalize() * 1;
                            LineUtils.LengthenLine(ref insCurveBP, ref insCurveEP, 20, 20);

                            var lc = insCurveBP.NewLine(insCurveEP, true);
                            newOpening.CuttingElement.LocationLine = new LinePoints(lc.GetEndPoint(0), lc.GetEndPoint(1));
                            
                            // For a host in a linked model, the same line is also transformed
                            // through the first original pair and stored as LocationLineInHost.
                            if(openingPairs[0].HostElement.DocInfo?.LinkDocInst != null)
                            {
                                var lc1 = _coCore.BimParser.TransformPairLcFunc(openingPairs[0], lc);
                                newOpening.CuttingElement.LocationLineInHost = new LinePoints(lc1.GetEndPoint(0), lc1.GetEndPoint(1));
                            }
                            
                            newOpening.ElementForm = Domain.Enums.OpeningShape.Joined;
                            // end // CalculateCuttingElement
                            
                            // CalculateSubelements
                            openingPairs.ForEach(x => x.ResetOpening());
                            newOpening.SubElementPairs = new List<ElementPair>();
                            
                            foreach (var openingPair in openingPairs)
                            {
                                if (openingPair.SubElementPairs.IsNullOrEmptyIList())
                                    newOpening.SubElementPairs.Add(openingPair);
                                else
                                    openingPair.SubElementPairs.ForEach(x => newOpening.SubElementPairs.Add(x));
                            }
                            // end // CalculateSubelements
                            
                            // set outline properties
                            _parametersCopier?.Copy(openingPairs, newOpening);

                            // A non-zero boundary depth is written to the computed-depth parameter
                            // and recorded. A zero depth falls back to the largest original depth,
                            // so depths of 0.5 and 0.8 give 0.8.
                            if(!Utilities.DoubleUtilities.IsDoublesEqual(0.0, insertionInfo.Boundary.Depth))
                            {
                                _ = newOpening.oElement.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameDepthComputed).SetParameterValue(insertionInfo.Boundary.Depth);
                                newOpening.InsertedDimentions.Depth = insertionInfo.Boundary.Depth;
                            }
                            else
                            {
                                newOpening.InsertedDimentions.Depth = openingPairs.Max(x => x.Depth);
                            }
                            
                            _coCore.DocH.CommitSubTransaction();
                            // set outline properties end 
                        }
                        else
                        {
                            // A null placement ends the sub-transaction with the true flag, as the
                            // catch block does, after the originals were already deleted inside
                            // it.
                            _coCore.DocH.CommitSubTransaction(true);
                        }
                    }
                }
            }
            catch
            {
                _coCore.DocH.CommitSubTransaction(true);
            }
            
            return newOpening;
        }
    }
}
