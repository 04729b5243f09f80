/*
 * Loads the selected opening family names for the code passed as dut. Each code has its own XML
 * file, named with the code as prefix, in the cut-opening configuration folder. Default names are
 * built from only the first character of the code. GetCurrentConfig wraps construction and
 * loading, and falls back to those defaults when any exception occurs.
 */
using System;
using System.IO;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using FenteTia.CutOpening.Domain.DTO.IntersectionCategories;
using FenteTia.CutOpening.Domain.DTO.OpeningSymbols;
using FenteTia.CutOpening.Structural.MepOpenings;
using FenteTia.Repository.Data.Factory.Implemantations;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Repository.Repositories.Interfaces;

namespace FenteTia.CutOpening.BL.Repos
{
    public class OpeningSymbolsSelectionRepository
    {
        /// <summary>
        /// The whole code becomes the file-name prefix, but only its first character reaches the
        /// default factory. For example, "ABC" gives "ABC_SelectedOpeningFamilyNames.xml", with a
        /// default rectangular name of "A_Rectangular Face Opening". An empty string makes dut[0]
        /// throw.
        /// </summary>
        public static IRepository<OpeningSymbolsConfiguration> ConstructRepository(string dut)
        {
            var openingSymbolsSettingsPath = Path.Combine(Structural.MepOpenings.MepOpeningsConfig.ConfigManagerCutOpening.GetCOConfigurationsFolderPath(), dut + "_SelectedOpeningFamilyNames.xml");
            return RepositoryXmlBuilder<OpeningSymbolsConfiguration>.Create(openingSymbolsSettingsPath)
                                                                    .SetDefaultProvider(new DefaultOpeningSymbolsSettingsFactory(dut[0]))
                                                                    .Build();
        }

        /// <summary>
        /// Any exception from building the repository or from Load is swallowed. The fallback is
        /// built outside the try, so an empty or null dut throws from there instead.
        /// </summary>
        public static OpeningSymbolsConfiguration GetCurrentConfig(string dut)
        {
            try
            {
                return ConstructRepository(dut).Load();
            }
            catch (Exception)
            {
            }

            return new DefaultOpeningSymbolsSettingsFactory(dut[0]).Construct();
        }
    }

    public class DefaultOpeningSymbolsSettingsFactory : IFactory<OpeningSymbolsConfiguration>
    {
        /// <summary>
        /// Single character that prefixes both default family names.
        /// </summary>
        private readonly char _dut;

        public DefaultOpeningSymbolsSettingsFactory(char dut)
        {
            _dut = dut;
        }
        /// <inheritdoc />
        public OpeningSymbolsConfiguration Construct()
        {
            return new OpeningSymbolsConfiguration
                   {
                       GUID = RepositoryManager<OpeningSymbolsConfiguration>.NonSavableConfigurationGuid,
                       RectOpeningName = $"{_dut}_Rectangular Face Opening",
                       RoundOpeningName = $"{_dut}_Round Face Opening"
                   };
        }
    }
}
