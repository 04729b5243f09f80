using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.BL.HelperClasses.DataStructures;
using FenteTia.CutOpening.BL.Infrastructure;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;
using FenteTia.CutOpening.BL.Infrastructure.OpeningSymbols;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.ElementUtils.PersistanceUtils;
using FenteTia.Repository.Repositories.Interfaces;

namespace FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers
{
    // The steps of the classes that are built one collaborator at a time (Init().Set(a).Set(b)...):
    // each step takes one collaborator and yields the next step, the last one the built object.

    public interface ISetMasterElementParsingController<out TNext>
    {
        TNext Set(MasterElementParsingController masterParser);
    }

    public interface ISetExternalStorageSchema<out TNext>
    {
        TNext Set(GeneralElementSchema<InterferenceResultDto> externalStorageSchema);
    }

    public interface ISetFromDtoConverter<out TNext>
    {
        TNext Set(ClashFromDtoConverter converter);
    }

    public interface ISetToDtoConverter<out TNext>
    {
        TNext Set(ClashToDtoConverter converter);
    }

    public interface ISetRepository<out TNext, TDto>
    {
        TNext Set(IRepository<TDto> repository);
    }

    public interface ISetParametersManager<out TNext>
    {
        TNext Set(ParametersManager parameterManager);
    }

    public interface ISetSymbolsController<out TNext>
    {
        TNext Set(OpeningSymbolsLibraryController openingSymbolController);
    }

    public interface ISetInsertionParsingRule<out TNext>
    {
        TNext Set(IInsertionDataParsingRule insertionDataParsingRule);
    }

    public interface ISetOpeningBuilder<out TNext>
    {
        TNext Set(OpeningsBuilder openingsBuilder);
    }

    public interface ISetSolidIntersectionParsingController<out TNext>
    {
        TNext Set(SolidSolidIntersectionParser intersectionParser);
    }

    public interface ISetConfiguration<out TNext>
    {
        TNext Set(ConfigurationSet configurationSet);
    }
}
