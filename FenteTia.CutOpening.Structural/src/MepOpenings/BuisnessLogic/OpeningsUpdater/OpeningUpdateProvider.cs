/*
 * Builds the opening update pipeline. Construct creates a fresh ordered list of updaters, each
 * given the shared document manager, configuration and call arguments plus its own change
 * provider. It then wraps the list, the main pair change provider and the main change definer in
 * an OpeningUpdater. The list runs from MEP system through shape, type, host, dimensions, depth,
 * MEP curve dimensions, offsets, positions and elevation, ending with parameter values.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.DimensionsChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ElevationChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.HostChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.MepCurveDimensionsChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.OffsetChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ParametetValuesChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.PositionChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ShapeChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.SystemChanges;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.TypeChanges;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Repository.Data.Factory.Interfaces;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater
{
    /// <summary>
    /// Collaborators are stored once, while updaters are rebuilt on each Construct call from the
    /// arguments given.
    /// </summary>
    public class OpeningUpdaterFactory : IFactory<IOpeningUpdateProvider, OpeningUpdaterFactoryArgs>
    {
        private CoBimCoreManager _docH;
        private ConfigurationVM _config;
        /// <summary>
        /// Passed through to OpeningUpdater as the overall change detector, separate from the
        /// per-updater providers created below.
        /// </summary>
        private IPairChangesProvider _pairChangesProvider;
        /// <summary>
        /// Turns a list of detected change types into one main change type; it is handed on
        /// unchanged to OpeningUpdater.
        /// </summary>
        private IValueProvider<List<Enums.ElementChangeType>, Enums.ElementChangeType> _mainChangeDefiner;
        public OpeningUpdaterFactory(CoBimCoreManager docH, ConfigurationVM config, IPairChangesProvider pairChangesProvider,
            IValueProvider<List<Enums.ElementChangeType>, Enums.ElementChangeType> mainChangeDefiner)
        {
            _docH = docH;
            _config = config;
            _pairChangesProvider = pairChangesProvider;
            _mainChangeDefiner = mainChangeDefiner;
        }

        /// <summary>
        /// Every call creates new updater and provider instances, so arguments from one call never
        /// leak into another.
        /// </summary>
        public IOpeningUpdateProvider Construct(OpeningUpdaterFactoryArgs args)
        {
            List<IValueProvider<ElementPair, IOpeningUpdateResult>> updaters = new List<IValueProvider<ElementPair, IOpeningUpdateResult>>();
            updaters.Add(new OpeningMepSystemUpdater(_docH, _config, args, new List<IPairChangesProvider>()
            {
                new MepCurveSystemPairChangeProvider(_docH)
            }));

            //Shape must be before Type,! becouse new shape is required for user download family and apply it
            updaters.Add(new OpeningShapeUpdater(_docH, _config, args, new ShapePairChangeProvider(_docH)));

            // With no config or main settings the type updater is included; only an explicit false
            // omits it, and dimensions then follow host directly.
            if (_config?.MainSettings?.CheckOpeningFamilySymbol ?? true)
            {
                updaters.Add(new OpeningTypeUpdater(_docH, _config, args, new FamilyTypePairChangeProvider(_docH)));
            }
            updaters.Add(new OpeningHostUpdater(_docH, _config, args, new HostPairChangeProvider(_docH)));
            //Then Dimensions must be after Type and Host
            updaters.Add(new OpeningDimensionsUpdater(_docH, _config, args, new DimensionsPairChangeProvider(_docH)));
            //Then depth must be after Type,dimentions 
            updaters.Add(new OpeningDepthUpdater(_docH, _config, args, new DepthPairChangeProviderByRecalculation(_docH)));
            // Added after depth and before offsets.
            updaters.Add(new OpeningMepCurveDimensionsUpdater(_docH, _config, args, new MepCurveDimensionsPairChangeProvider(_docH)));
            updaters.Add(new OpeningOffsetsUpdater(_docH, _config, args, new OffsetPairChangeProvider(_docH)));
            //Position must be  after Host becouse it depents on other
            updaters.Add(new OpeningPositionUpdater(_docH, _config, args, new List<IPairChangesProvider>()
            {
                new PositionPairChangeProvider(_docH)
            }));
            // Follows the general position updater in the list.
            updaters.Add(new OpeningMepCurvePositionUpdater(_docH, _config, args, new List<IPairChangesProvider>()
            {
                new MepCurvePositionPairChangeProvider(_docH)
            }));


            // Elevation comes after both position updaters in the list.
            updaters.Add(new OpeningElevationUpdater(_docH, _config, args, new List<IPairChangesProvider>()
            {
                new ElevationPairChangeProvider(_docH),
            }));
            //Recalc shared parameters becouse they can depend on other parameters
            updaters.Add(new OpeningParameterValuesUpdater(_docH, _config, args, new List<IPairChangesProvider>()
            {
                new ParameterValuePairChangeProvider(_docH,_config),
            }));
            // List order is the order in which the updaters are handed to OpeningUpdater.
            return new OpeningUpdater(_docH, _pairChangesProvider, _mainChangeDefiner, updaters);
        }
    }

    /// <summary>
    /// Carries the undo flag and work mode that every updater built in one Construct call receives.
    /// </summary>
    public class OpeningUpdaterFactoryArgs
    {
        public bool Undo { get; set; }
        public Enums.WorkMode Mode { get; set; }
        public OpeningUpdaterFactoryArgs(bool undo, Enums.WorkMode mode)
        {
            Undo = undo;
            Mode = mode;
        }
    }
}
