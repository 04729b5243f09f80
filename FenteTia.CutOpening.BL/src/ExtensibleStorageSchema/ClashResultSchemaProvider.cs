/*
 * Supplies the element schema through which stored InterferenceResultDto records are looked up.
 */
using System;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.ElementUtils.PersistanceUtils;

namespace FenteTia.CutOpening.BL.ExtensibleStorageSchema
{
    public class ClashResultSchemaProvider : IProvider<GeneralElementSchema<InterferenceResultDto>>
    {
        public GeneralElementSchema<InterferenceResultDto> Provide()
        {
            // Every call builds a new schema object from the same fixed GUID and text values, so
            // all callers describe the same storage schema.
            return new GeneralElementSchema<InterferenceResultDto>(
                Guid.Parse("EA9193CC-4A96-4A65-8D64-B36B77C1498A"),
                "Tools4Revit_Cut_Opening_Inserted_Opening_Info_Schema",
                "Entity for persisting insertion information",
                "OpeningInsertionInformation");
        }
    }
}
