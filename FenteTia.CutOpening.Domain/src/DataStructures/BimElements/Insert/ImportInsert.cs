/*
 * Insert built from imported data. Create keeps the export object's parameter values and its item
 * as the ElementDto.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert
{
    public class ImportInsert : Insert , IImportInsert
    {
        public List<ParamInfoValueDto> ImportParametersValues { get; set; } = new();

        protected ImportInsert()
        {
        }

        private ImportInsert(IBimElement bimElement)
        {
            _bim = bimElement;
        }

        /// <summary>
        /// elementDto must not be null, because both of its members are read directly.
        /// </summary>
        public static IInsert Create(IBimElement bimElement, InsertExportDto elementDto)
        {
            return new ImportInsert(bimElement)
            {
                ImportParametersValues = elementDto.ParameterValues,
                ElementDto = elementDto.Item
            };
        }

        /// <summary>
        /// Writes the value to the parameter on the wrapped element only when an element is
        /// present. With no element the assignment is dropped without error.
        /// </summary>
        public override object this[IParamInfo p]
        {
            set
            {
                if (E != null)
                {
                    p[E, true, true, false] = value;
                }
            }
        }
    }
}
