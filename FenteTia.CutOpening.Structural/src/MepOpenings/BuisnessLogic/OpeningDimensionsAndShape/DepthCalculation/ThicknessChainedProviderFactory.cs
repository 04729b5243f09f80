/*
 * Builds the chained provider that decides how deep an opening must be. The checks run in order. A
 * beam that only partly enters a non-framing host gets the partial depth. Structural framing reads
 * its thickness from the insertion data. Simple walls, arc walls, floors, ceilings and roofs use
 * the host datum thickness. Anything else gets zero.
 */
using FenteTia.Common.ChainedRules.Implementations;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation.Providers.HostObjectInsertionCalculation;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.Repository.Data.Factory.Interfaces;
using Autodesk.Revit.DB;
using System;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DepthCalculation
{
    public class ThicknessChainedProviderFactory : IFactory<IValueProvider<OpeningCreationData, double>>
    {
        public IValueProvider<OpeningCreationData, double> Construct()
        {
            // Each link pairs a predicate with the provider used when it holds, and a next link
            // for items it does not take.
            return new ChainValueProvider<OpeningCreationData, double>
            {
                Predicate = IsSimpleWallAndCuttingElementIsBeamAndNotFullIntersection,
                ValueProvider = new ForStructuralInWallIfNotFullDepthProvider(),
                NextValueProvider = new ChainValueProvider<OpeningCreationData, double>
                {
                    Predicate = IsStructuralFraming,
                    ValueProvider = new StructuralHostThicknessDepthProvider(),
                    NextValueProvider = new ChainValueProvider<OpeningCreationData, double>
                    {
                        Predicate = IsWallFloorCeilingRoof,
                        ValueProvider = new HostThicknessDepthProvider(),
                        NextValueProvider = new EmptyHostThicknessDepthProvider()
                    }
                }
            };
        }

        /// <summary>
        /// True for a non-framing host where the intersection is not full, the cutting element is a
        /// beam, and the pair carries height and width vectors, an intersection point and an
        /// insertion face normal; the &amp;&amp; chain stops at the first failing check.
        /// </summary>
        static internal bool IsSimpleWallAndCuttingElementIsBeamAndNotFullIntersection(OpeningCreationData arg)
        {
            bool returnValue = !IsStructuralFraming(arg) 
                && !arg.InsertionData.FullIntersection
                && arg.Pair.CuttingElement.ElementCategory == ElementCategory.beam
                && arg.Pair.HeightVector != null 
                && arg.Pair.WidthVector != null 
                && arg.InsertionData.IntersectionPoint != null
                && arg.InsertionData.InsertionFace.GetNormal() != null;
            if(returnValue)
            {
                Curve workCurve = arg.Pair.CuttingElement.LC.Clone();
                // The case is rejected only when both points lie on the beam curve within 0.001.
                // If one or neither does, the predicate stays true.
                if(workCurve.IsOnCurve(arg.InsertionData.IntersectionPoint, 0.001) && workCurve.IsOnCurve(arg.InsertionData.IntersectionOppositePoint, 0.001))
                {
                    returnValue = false;  // Если обе точки на кривой, то это не пересечение торца, а прохождение через стену - рассчет не требуется
                }    
            }    
            return returnValue;
        }

        /// <summary>
        /// Used both as its own chain predicate and, negated, inside the partial-depth predicate.
        /// </summary>
        internal static bool IsStructuralFraming(OpeningCreationData arg)
        {
            return StructuralFramingInsertionDataProvider.IsStructuralFraming(arg.Pair);
        }

        /// <summary>
        /// Any one of the three host checks is enough, so simple walls, arc walls and simple
        /// floors, ceilings or roofs all share HostThicknessDepthProvider.
        /// </summary>
        private bool IsWallFloorCeilingRoof(OpeningCreationData arg)
        {
            return SimpleFloorCeilingRoofInsertionDataProvider.IsSimpleFloorCeilingRoof(arg.Pair)
                || ArcWallInsertionDataProvider.IsArcWall(arg.Pair)
                || SimpleWallInsertionDataProvider.IsSimpleWall(arg.Pair);
        }
    }
}
