/*
 * Builds the XML-backed repository for interference category settings, stored as
 * InterferenceCategoriesConfiguration.xml in the cut-opening configuration folder. The default
 * factory registered with it names walls as host categories and pipes and ducts as cutting
 * categories, so only those combinations apply until a user configuration replaces them.
 */
using System.IO;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using FenteTia.CutOpening.Domain.DTO.IntersectionCategories;
using FenteTia.CutOpening.Structural.MepOpenings;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenteTia.Repository.Data.Factory.Implemantations;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Repository.Repositories.Interfaces;

namespace FenteTia.CutOpening.BL.Repos
{
    public static class InterferenceCategoriesRepository
    {
        public static IRepository<InterferenceCategoriesConfiguration> ConstructRepository()
        {
            var pathBimSettings = Path.Combine(Structural.MepOpenings.MepOpeningsConfig.ConfigManagerCutOpening.GetCOConfigurationsFolderPath(), "InterferenceCategoriesConfiguration.xml");
            return RepositoryXmlBuilder<InterferenceCategoriesConfiguration>.Create(pathBimSettings)
                .SetDefaultProvider(new DefaultInterferenceCategoriesSettingsFactory())
                .Build();
        }
    }

    public class DefaultInterferenceCategoriesSettingsFactory : IFactory<InterferenceCategoriesConfiguration>
    {
        /// <inheritdoc />
        public InterferenceCategoriesConfiguration Construct()
        {
            // The categories are stored as the integer values of BuiltInCategory. The nested
            // collection initializers call Add on the collections that the constructor creates, so
            // HostCategories and CuttingCategories must already be non-null or this throws.
            return new InterferenceCategoriesConfiguration
                   {
                       GUID = RepositoryManager<InterferenceCategoriesConfiguration>.NonSavableConfigurationGuid,
                       HostCategories = { (int)BuiltInCategory.OST_Walls },
                       CuttingCategories = { (int)BuiltInCategory.OST_PipeCurves, (int)BuiltInCategory.OST_DuctCurves }
                   };
        }
    }
}
