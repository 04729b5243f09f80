using System.IO;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig;
using FenteTia.Repository.Data.Factory.Implemantations;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Repository.Repositories.Interfaces;

namespace FenteTia.CutOpening.Structural.Persistance.StructuralOpeningsConfig
{
    /// <summary>
    /// Settings of the structural openings for doors and windows: how openings are extended, joined and looked for.
    /// Kept as <see cref="FileName"/> in the configurations folder.
    /// </summary>
    public class StructuralOpeningsSettings
    {
        /// <summary>Name of the settings file in the configurations folder.</summary>
        public const string FileName = "StructuralOpeningsSettings.xml";

        public ExtendOpeningSettings ExpansionSettings { get; set; } = new ExtendOpeningSettings();

        public JoinOpeningSettings JoinerySettings { get; set; } = new JoinOpeningSettings();

        public InsertOpeningsSettings InsertionSettings { get; set; } = new InsertOpeningsSettings();

        /// <summary>
        /// The repository of the settings file; a missing or unreadable file loads the default settings, and missing
        /// parts of a loaded file are filled with defaults.
        /// </summary>
        public static IRepository<StructuralOpeningsSettings> ConstructRepository()
        {
            string path = Path.Combine(ConfigManagerCutOpening.GetCOConfigurationsFolderPath(), FileName);
            return RepositoryXmlBuilder<StructuralOpeningsSettings>.Create(path)
                .SetDefaultProvider(new DefaultSettingsFactory())
                .SetLoadProcessingFunc(FillMissingParts)
                .Build();
        }

        private static StructuralOpeningsSettings FillMissingParts(StructuralOpeningsSettings settings)
        {
            settings ??= new StructuralOpeningsSettings();
            settings.ExpansionSettings ??= new ExtendOpeningSettings();
            settings.JoinerySettings ??= new JoinOpeningSettings();
            settings.InsertionSettings ??= new InsertOpeningsSettings();
            return settings;
        }

        private sealed class DefaultSettingsFactory : IFactory<StructuralOpeningsSettings>
        {
            public StructuralOpeningsSettings Construct() => new StructuralOpeningsSettings();
        }
    }

    /// <summary>
    /// How structural openings are extended.
    /// </summary>
    public class ExtendOpeningSettings
    {
        /// <summary>Extends an opening down to the base of the structural wall it is in.</summary>
        public bool ExtendOpeningToStructuralWallsBase { get; set; }
    }

    /// <summary>
    /// How structural openings are joined.
    /// </summary>
    public class JoinOpeningSettings
    {
        /// <summary>Joins openings closer than <see cref="AutoJoinDistance"/> by themselves.</summary>
        public bool AutoJoinStructuralOpenings { get; set; }

        /// <summary>Largest distance between openings that are joined by themselves.</summary>
        public double AutoJoinDistance { get; set; }

        /// <summary>Also joins an opening of a door with an opening of a window.</summary>
        public bool AllowJoinBetweenDoorAndWindowOpenings { get; set; }
    }

    /// <summary>
    /// How the structural walls of a door or window are looked for.
    /// </summary>
    public class InsertOpeningsSettings
    {
        /// <summary>Largest distance between the architectural element and a structural wall it is cut into.</summary>
        public double MaximumDistanceBetweenArchAndStruct { get; set; }

        /// <summary>Inserts an opening in every structural wall found, not only the nearest.</summary>
        public bool InsertToAllFound { get; set; }
    }
}
