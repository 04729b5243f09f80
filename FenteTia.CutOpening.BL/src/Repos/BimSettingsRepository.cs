/*
 * Builds the XML-backed repository for cut-opening BIM tree settings, stored as
 * BimParametersSettings.xml in the cut-opening configuration folder. The nested factories produce
 * the defaults: DefaultBimTreeSettingsRepositoryProviderFactory wraps a tree configuration built
 * by DefaultCutOpeningTreeSettingsFactory, whose AddDefaultCommon fills the grouping and column
 * parameter lists. AddDefaultIfEmpty is registered as load processing, so every loaded
 * configuration passes through it and gets a default tree whenever its own is absent or has no
 * parameters. Default objects carry the non-savable configuration GUID from RepositoryManager.
 */
using System.Collections.Generic;
using System.IO;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CollectionExtensions;
using FenteTia.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using FenteTia.CutOpening.Domain.DTO.BimSettings;
using FenteTia.CutOpening.Structural.MepOpenings;
using FenteTia.Repository.Data.Factory.Implemantations;
using FenteTia.Repository.Data.Factory.Interfaces;
using FenteTia.Repository.Repositories.Interfaces;

namespace FenteTia.CutOpening.BL.Repos
{
    public class BimSettingsRepository
    {
        /// <summary>
        /// The default provider and the load-processing function are both attached before Build.
        /// </summary>
        public static IRepository<CutOpeningBimTreeSettings> ConstructRepository()
        {
            var pathBimSettings = Path.Combine(Structural.MepOpenings.MepOpeningsConfig.ConfigManagerCutOpening.GetCOConfigurationsFolderPath(), "BimParametersSettings.xml");
            return RepositoryXmlBuilder<CutOpeningBimTreeSettings>.Create(pathBimSettings)
                .SetDefaultProvider(new DefaultBimTreeSettingsRepositoryProviderFactory())
                .SetLoadProcessingFunc(AddDefaultIfEmpty)
                .Build();
        }

        /// <summary>
        /// Handles three cases. Null input yields a complete default object. A missing tree
        /// configuration is replaced. A tree whose grouping and column lists are both empty is also
        /// replaced. If either list has an entry, the settings pass through unchanged. For example,
        /// zero grouping entries and one column entry leave the tree as loaded.
        /// </summary>
        private static CutOpeningBimTreeSettings AddDefaultIfEmpty(CutOpeningBimTreeSettings settings)
        {
            if (settings == null)
            {
                return new DefaultBimTreeSettingsRepositoryProviderFactory().Construct();
            }

            if (settings.BimTreeConfiguration == null)
            {
                settings.BimTreeConfiguration = new DefaultCutOpeningTreeSettingsFactory(new List<Autodesk.Revit.DB.BuiltInCategory>()).Construct();
                // Returns early, because the empty-list check below would dereference a tree it
                // has just replaced with defaults.
                return settings;
            }

            if (settings.BimTreeConfiguration.GroupingParameterGuids.IsEmpty() &&
                settings.BimTreeConfiguration.ColumnParameterGuids.IsEmpty())
            {
                settings.BimTreeConfiguration = new DefaultCutOpeningTreeSettingsFactory(new List<Autodesk.Revit.DB.BuiltInCategory>()).Construct();
            }

            return settings;
        }

        /// <summary>
        /// Complete default settings: a fresh default tree plus the non-savable GUID, so this
        /// object is marked as a built-in default.
        /// </summary>
        public class DefaultBimTreeSettingsRepositoryProviderFactory : IFactory<CutOpeningBimTreeSettings>
        {
            /// <inheritdoc />
            public CutOpeningBimTreeSettings Construct()
            {
                // Passes an empty category list; Construct builds the same parameter lists
                // whatever list is given.
                var cutOpeningTreeSettingsFactory = new DefaultCutOpeningTreeSettingsFactory(new List<Autodesk.Revit.DB.BuiltInCategory>());
                var treeSettings = cutOpeningTreeSettingsFactory.Construct();
                return new CutOpeningBimTreeSettings
                {
                    BimTreeConfiguration = treeSettings,
                    GUID = RepositoryManager<CutOpeningBimTreeSettings>.NonSavableConfigurationGuid
                };
            }
        }

        public class DefaultCutOpeningTreeSettingsFactory : IFactory<BimTreeCore.Persistance.BimTreeSettings>
        {
            public List<Autodesk.Revit.DB.BuiltInCategory> Bics { get; set; }
            public DefaultCutOpeningTreeSettingsFactory(List<Autodesk.Revit.DB.BuiltInCategory> bics)
            {
                Bics = bics;
            }

            /// <inheritdoc />
            public BimTreeCore.Persistance.BimTreeSettings Construct()
            {
                var result = new BimTreeCore.Persistance.BimTreeSettings
                             {
                                 GUID = RepositoryManager<Domain.DTO.IntersectionCategories.InterferenceCategoriesConfiguration>.NonSavableConfigurationGuid
                             };

                AddDefaultCommon(result);
                
                return result;
            }

            /// <summary>
            /// Appends to the lists already on settings without clearing them, so calling it on a
            /// filled tree adds its entries again.
            /// </summary>
            public static void AddDefaultCommon(BimTreeCore.Persistance.BimTreeSettings settings)
            {
                // Each uid string has the form "{parameter}-{source}-{-1}-{id}". The unchecked
                // cast turns the raw integer into a BuiltInParameter, which interpolates as the
                // enum member's name when one is defined, or as the number otherwise. This
                // grouping entry also takes an alternative uid as its second argument.
                settings.GroupingParameterGuids.Add(
                    ParamInfoUidDto.Create($"{unchecked((Autodesk.Revit.DB.BuiltInParameter)(-1140362))}-{ParameterSource.RevitParam}-{-1}-{-1140362}",
                                                                    CustomParametes.Parameters.AlternativeByProperty.CategoryNameByPropertyParam.Uid));

                // Same format, but marked with the ElementType source instead of RevitParam.
                settings.GroupingParameterGuids.Add(ParamInfoUidDto.Create($"{unchecked((Autodesk.Revit.DB.BuiltInParameter)(-1002002))}-{ParameterSource.ElementType}-{-1}-{-1002002}"));


                settings.ColumnParameterGuids.Add(ParamInfoUidDto.Create($"{unchecked((Autodesk.Revit.DB.BuiltInParameter)(-1002100))}-{ParameterSource.RevitParam}-{-1}-{-1002100}"));

                // The remaining columns are custom parameters identified by their factories' Uid
                // values and appended after the built-in column in the order shown.
                settings.ColumnParameterGuids.Add(ParamInfoUidDto.Create(CustomParametes.Parameters.CutOffsetParamFactory.Uid));
                settings.ColumnParameterGuids.Add(ParamInfoUidDto.Create(CustomParametes.Parameters.OpeningShapeParamFactory.Uid));
                settings.ColumnParameterGuids.Add(ParamInfoUidDto.Create(CustomParametes.Parameters.ApprovedParamFactory.Uid));
                settings.ColumnParameterGuids.Add(ParamInfoUidDto.Create(CustomParametes.Parameters.ApprovalCommentParamFactory.Uid));
                settings.ColumnParameterGuids.Add(ParamInfoUidDto.Create(CustomParametes.Parameters.DeclinedParamFactory.Uid));
                settings.ColumnParameterGuids.Add(ParamInfoUidDto.Create(CustomParametes.Parameters.DeclinedReasonParamFactory.Uid));
            }
        }
    }
}
