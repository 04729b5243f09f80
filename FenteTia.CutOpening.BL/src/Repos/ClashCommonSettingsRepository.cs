/*
 * Builds the XML-backed repository for clash common settings, stored as ClashCommonSettings.xml in
 * the cut-opening configuration folder, with DefaultClashCommonSettingsFactory registered as its
 * default provider. Unlike the BIM settings repository, no load-processing step is attached, so
 * loaded values are used as stored.
 */
using System.IO;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using FenteTia.CutOpening.Domain.DTO.IntersectionCategories;
using FenteTia.CutOpening.Structural.MepOpenings;
using FenteTia.Repository.Data.Factory.Implemantations;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Repository.Repositories.Interfaces;

namespace FenteTia.CutOpening.BL.Repos
{
    public static class ClashCommonSettingsRepository
    {
        public static IRepository<ClashCommonSettings> ConstructRepository()
        {
            var clascCommonSettings = Path.Combine(Structural.MepOpenings.MepOpeningsConfig.ConfigManagerCutOpening.GetCOConfigurationsFolderPath(), "ClashCommonSettings.xml");

            return RepositoryXmlBuilder<ClashCommonSettings>.Create(clascCommonSettings)
                .SetDefaultProvider(new DefaultClashCommonSettingsFactory())
                .Build();
        }
    }

    /// <summary>
    /// The default configuration is marked with the non-savable GUID, and
    /// ClashVisibleElementsInView is turned on.
    /// </summary>
    public class DefaultClashCommonSettingsFactory : IFactory<ClashCommonSettings>
    {
        /// <inheritdoc />
        public ClashCommonSettings Construct()
        {
            return new ClashCommonSettings
                   {
                       GUID = RepositoryManager<ClashCommonSettings>.NonSavableConfigurationGuid,
                       ClashVisibleElementsInView = true
                   };
        }
    }
}
