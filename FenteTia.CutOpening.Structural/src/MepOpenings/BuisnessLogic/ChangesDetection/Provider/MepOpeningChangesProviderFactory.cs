/*
 * Builds the composite change detector for pairs of MEP openings and their hosts. Construct fills
 * a list of single-aspect change providers and hands it to MepOpeningPairChangesProvider. The list
 * order is the order in which the providers are added here. The ConfigurationVM given to the
 * constructor decides whether two of the checks are included. The same CoBimCoreManager is passed
 * to every provider, so they all work against one document context.
 */
using System.Collections.Generic;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.CuttingElementCheckers;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.MepCurveDimensionsChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.PositionChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.SystemChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.OffsetChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.DimensionsChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.HostChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.TypeChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ShapeChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ElevationChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ParametetValuesChanges;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider
{
    public class MepOpeningChangesProviderFactory : IFactory<IPairChangesProvider, CoBimCoreManager>
    {
        /// <summary>
        /// May be null. The checks below use null-conditional access, so a missing config or
        /// missing MainSettings falls back to each check's own default.
        /// </summary>
        private ConfigurationVM _config;

        public MepOpeningChangesProviderFactory(ConfigurationVM config)
        {
            _config = config;
        }

        public IPairChangesProvider Construct(CoBimCoreManager docH)
        {
            var changeProviders = new List<IPairChangesProvider>();

            // The cutting-element presence check is opt-in. It is added only when the setting is
            // explicitly true, so a null config or null MainSettings leaves it out.
            if(_config?.MainSettings?.CheckCuttingElementsPresence == true)
            {
                changeProviders.Add(new CuttingElementCheckPairChangeProvider(docH));
            }

            changeProviders.Add(new DepthPairChangeProviderByRecalculation(docH));
            changeProviders.Add(new MepCurveIntersectionCheckPairChangeProvider(docH));
            changeProviders.Add(new MepCurveSystemPairChangeProvider(docH));
            changeProviders.Add(new OffsetPairChangeProvider(docH));
            changeProviders.Add(new MepCurveDimensionsPairChangeProvider(docH));
            changeProviders.Add(new DimensionsPairChangeProvider(docH));
            changeProviders.Add(new PositionPairChangeProvider(docH));
            changeProviders.Add(new MepCurvePositionPairChangeProvider(docH));
            changeProviders.Add(new HostPairChangeProvider(docH));

            // The family symbol check is opt-out. The `?? true` adds it when the config or
            // MainSettings is null, and skips it only when the setting is explicitly false.
            if (_config?.MainSettings?.CheckOpeningFamilySymbol ?? true)
            {
                changeProviders.Add(new FamilyTypePairChangeProvider(docH));
            }

            changeProviders.Add(new ShapePairChangeProvider(docH));
            changeProviders.Add(new ElevationPairChangeProvider(docH));
            // This is the only provider that receives the configuration as well as the document
            // context.
            changeProviders.Add(new ParameterValuePairChangeProvider(docH, _config));

            // All collected providers, including any optional ones, are wrapped in a single
            // provider.
            return new MepOpeningPairChangesProvider(docH, changeProviders);
        }
    }
}
