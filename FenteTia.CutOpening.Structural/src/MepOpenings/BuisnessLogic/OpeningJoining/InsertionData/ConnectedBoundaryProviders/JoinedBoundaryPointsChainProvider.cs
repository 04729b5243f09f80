/*
 * One link in a chain of boundary providers: it hands the item to its own provider when its
 * predicate matches, and otherwise passes it to the next link.
 */
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.Common.ValueProviders.Interfaces;
using System;
using FenteTia.GeometryAnalyzer.Models;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.InsertionData.ConnectedBoundaryProviders
{
    public class JoinedBoundaryPointsChainProvider : IJoinedBoundaryPointsProviderFactory, IValueProvider<JoinOpeningInsertionData, BoundaryPoints>
    {
        public Func<JoinOpeningInsertionData, bool> Predicate { get; set; }

        public IJoinedBoundaryPointsProviderFactory ValueProvider { get; set; }

        public IJoinedBoundaryPointsProviderFactory NextValueProvider { get; set; }

        public BoundaryPoints Provide(JoinOpeningInsertionData item)
        {
            // A null Predicate counts as no match, so the item moves on to NextValueProvider; with
            // no next link the result is null.
            if (Predicate != null && Predicate(item))
            {
                return ValueProvider.Provide(item);
            }

            if (NextValueProvider != null)
            {
                return NextValueProvider.Provide(item);
            }

            return null;
        }
    }
}
