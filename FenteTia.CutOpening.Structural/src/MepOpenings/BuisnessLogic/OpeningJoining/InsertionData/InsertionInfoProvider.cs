/*
 * Assembles the full insertion data for a merged opening as a fixed chain of steps. It starts with
 * the host, face and level data, then adds the boundary points of each opening, the insertion
 * plane, the width and height vectors and finally the joined boundary. Each step receives the same
 * JoinOpeningInsertionData object the earlier steps filled, so the order of calls matters. A null
 * or empty result at any step, or any exception, makes the whole call return null.
 */
using System.Collections.Generic;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.InsertionPlaneProvider;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.OpeningBoundary.WHforJoinProvider;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.ConnectedBoundaryProviders;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData
{
    public class InsertionInfoProvider :  IJoinedOpeningsInsertionInfoProvider
    {
        CoBimCoreManager _docH;
        IInitialJoinInfoProvider _initialInfoProvider;
        IOpeningBoundaryPointsProvider _openingBoundaryPointsProvider;
        IInsertionPlaneProvider _planeProvider;
        IConnectedBoudaryWHVectorsProvider _connectedBoudaryWHProvider;
        IJoinedBoundaryPointsProviderFactory _connectedBoudaryProvider;
        
        public InsertionInfoProvider(CoBimCoreManager docH, IInitialJoinInfoProvider initialInfoProvider, 
            IOpeningBoundaryPointsProvider openingBoundaryPointsProvider, IInsertionPlaneProvider planeProvider, 
            IConnectedBoudaryWHVectorsProvider connectedBoudaryWHProvider,
            IJoinedBoundaryPointsProviderFactory connectedBoudaryProvider)
        {
            _docH = docH;
            _initialInfoProvider = initialInfoProvider;
            _openingBoundaryPointsProvider = openingBoundaryPointsProvider;
            _planeProvider = planeProvider;
            _connectedBoudaryWHProvider = connectedBoudaryWHProvider;
            _connectedBoudaryProvider = connectedBoudaryProvider;
        }
        
        /// <summary>
        /// The object is returned only when every stage produced a value; a partly filled object is
        /// never handed back.
        /// </summary>
        public JoinOpeningInsertionData Provide(List<ElementPair> elementPairs)
        {
            try
            {
                var initialJoinData = _initialInfoProvider.Provide(elementPairs);
                if (initialJoinData != null)
                {
                    // Boundary points are stored on the shared object first, so the plane, vector
                    // and boundary providers all receive them.
                    initialJoinData.OpeningsBoundaryPoints = CollectBoundaryPoints(elementPairs);
                    
                    if (!initialJoinData.OpeningsBoundaryPoints.IsNullOrEmptyIList())
                    {
                        initialJoinData.InsertionPlane = _planeProvider.Provide(initialJoinData);
                        if (initialJoinData.InsertionPlane != null)
                        {
                            initialJoinData.WHVectors = _connectedBoudaryWHProvider.Provide(initialJoinData);
                            
                            if (initialJoinData.WHVectors != null)
                            {
                                initialJoinData.Boundary = _connectedBoudaryProvider.Provide(initialJoinData);

                                if (initialJoinData.Boundary != null)
                                {
                                    return initialJoinData;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            
            return null;
        }

        /// <summary>
        /// Asks the boundary provider once per pair in input order and drops pairs for which it
        /// returns null. If every pair is dropped, the empty list stops Provide.
        /// </summary>
        List<OpeningBoundaryPoints> CollectBoundaryPoints(List<ElementPair> elementPairs)
        {
            var result = new List<OpeningBoundaryPoints>(); 
            
            foreach (var elementPair in elementPairs)
            {
                var pairBoundary = _openingBoundaryPointsProvider.Provide(elementPair);
                
                if(pairBoundary != null)
                    result.Add(pairBoundary);
            }
            
            return result;
        }
    }
}
