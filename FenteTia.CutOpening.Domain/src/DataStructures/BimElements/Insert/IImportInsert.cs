/*
 * Insert that carries a list of parameter values arriving with imported data.
 */
using System.Collections.Generic;
using FenteTia.BimCore.Models.Parameters;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert
{
    public interface IImportInsert
    {
        List<ParamInfoValueDto> ImportParametersValues { get; set; }
    }
}
