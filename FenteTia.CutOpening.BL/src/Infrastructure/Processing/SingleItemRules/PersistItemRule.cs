/*
 * Stores an interference result on its inserted opening element. The result is converted to a DTO,
 * kept on the item as PersistedResult and written to the element through the extensible storage
 * schema.
 */
using System;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.LoggingUtility;
using FenteTia.CutOpening.BL.ExtensibleStorageSchema;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils.PersistanceUtils;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules
{
    public class PersistItemRule: IInterferenceItemProcessing
    {
        private readonly DocumentContainer _docH;
        private ClashToDtoConverter _dtoConverter;
        private readonly GeneralElementSchema<InterferenceResultDto> _openingSchema;

        public PersistItemRule(DocumentContainer docH, ClashToDtoConverter dtoConverter)
        {
            _docH = docH;
            _dtoConverter = dtoConverter;

            _openingSchema = new ClashResultSchemaProvider().Provide();
        }

        public IInterferenceResult Process(IInterferenceResult item)
        {
            try
            {
                // Regenerate doc in order to update ID
                _docH.RegenerateDocument();
                
                var itemDto = _dtoConverter.Convert(item);

                item.PersistedResult = itemDto;
                _openingSchema.SaveInfo(item.Insert.E, itemDto);
            }
            catch (Exception e)
            {
                Logger.WriteLine(e);
                // The exception is not rethrown. Instead the item's AnalysisResult is replaced by
                // an unexpected-error result holding the exception text. PersistedResult may
                // already be set if the failure came from SaveInfo, since it is assigned before
                // the save.
                item.AnalysisResult = AnalysisResult.CreateUnexpectedError(e.ToString());
            }

            return item;
        }
    }
}
