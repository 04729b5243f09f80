/*
 * Bundles the main opening configuration, the opening symbols configuration and the document
 * container, and fills in family and type names on inserts from their opening shape. Both
 * AssignInsertType overloads apply the same mapping, one to a live insert and one to its DTO,
 * changing the object in place and returning it.
 */
using FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions;
using FenteTia.CutOpening.BL.Infrastructure.OpeningSymbols;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.DTO.OpeningSymbols;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.ElementExtentions;

namespace FenteTia.CutOpening.BL.HelperClasses.DataStructures
{
    ///<inheritdoc/>
    public class ConfigurationSet
    {
        /// <summary>
        /// Kept only for the type-name lookup, which searches this container's documents.
        /// </summary>
        private readonly DocumentContainer _docH;
        public ConfigurationVM MainConfig { get; }
        public OpeningSymbolsConfiguration SymbolsConfig { get; }

        public ConfigurationSet(DocumentContainer docH, ConfigurationVM mainConfig, OpeningSymbolsConfiguration symbolsConfig)
        {
            _docH= docH;
            MainConfig = mainConfig;
            SymbolsConfig = symbolsConfig;
        }

        ///<inheritdoc/>
        public IInsert AssignInsertType(IInsert insert)
        {
            // The family name comes from the shape-to-name mapping in the symbols configuration;
            // the type name is then looked up for that same family name in the container.
            insert.FamilyName = SymbolsConfig.GetNameByShape(insert.Shape);
            insert.TypeName = OpeningSymbolsLibraryController.GetTypeNameByFamilyName(SymbolsConfig.GetNameByShape(insert.Shape), _docH);
            return insert;
        }

        ///<inheritdoc/>
        public InsertDto AssignInsertType(InsertDto insert)
        {
            // Same mapping as the IInsert overload, applied to the DTO in place.
            insert.FamilyName = SymbolsConfig.GetNameByShape(insert.Shape);
            insert.TypeName = OpeningSymbolsLibraryController.GetTypeNameByFamilyName(SymbolsConfig.GetNameByShape(insert.Shape), _docH);
            return insert;
        }
    }
}
