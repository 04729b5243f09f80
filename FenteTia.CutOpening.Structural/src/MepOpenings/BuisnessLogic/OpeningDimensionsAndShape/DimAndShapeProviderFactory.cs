/*
 * Builds the chained provider that chooses how an opening's dimensions and shape are computed,
 * based on the pair's host type. Simple walls, simple floors, ceilings and roofs, and structural
 * framing use DimAndShapeGeneralProvider. Arc walls use DimAndShapeInArcWallByPlanesProvider, and
 * any other pair falls through to DimAndShapeNullProvider.
 */
using FenteTia.Common.ChainedRules.Implementations;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertionCalculation;
using FenteTia.Repository.Data.Factory.Interfaces;


namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape
{
   internal class DimAndShapeProviderFactory : IFactory<IValueProvider<OpeningCreationData, DimensionsAndShape>, CoBimCoreManager>
   {
        /// <summary>
        /// Each general provider is a separate instance built with the same docH, so the chain
        /// holds three of them. The simple-wall check runs before the arc-wall check.
        /// </summary>
        public IValueProvider<OpeningCreationData, DimensionsAndShape> Construct(CoBimCoreManager docH)
        {
            return new ChainValueProvider<OpeningCreationData, DimensionsAndShape>
            {
                Predicate = OpeningCreatorProviderFactory.IsSimpleWall,
                ValueProvider = new DimAndShapeGeneralProvider(docH),
                NextValueProvider = new ChainValueProvider<OpeningCreationData, DimensionsAndShape>
                {
                    Predicate = OpeningCreatorProviderFactory.IsArcWall,
                    ValueProvider = new DimAndShapeInArcWallByPlanesProvider(docH),

                    NextValueProvider = new ChainValueProvider<OpeningCreationData, DimensionsAndShape>
                    {
                        Predicate = OpeningCreatorProviderFactory.IsSimpleFloorCeilingRoof,
                        ValueProvider = new DimAndShapeGeneralProvider(docH),

                        NextValueProvider = new ChainValueProvider<OpeningCreationData, DimensionsAndShape>
                        {
                            Predicate = OpeningCreatorProviderFactory.IsStructuralFraming,
                            ValueProvider = new DimAndShapeGeneralProvider(docH),
                            NextValueProvider = new DimAndShapeNullProvider()
                        }
                    }
                }
            };
        }
   }
}
