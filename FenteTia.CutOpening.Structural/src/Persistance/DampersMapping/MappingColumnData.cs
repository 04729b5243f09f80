using System.Collections.Generic;
using System.Data;

namespace FenteTia.CutOpening.Structural.Persistance.DampersMapping
{
    /// <summary>
    /// A mapping column of the damper mapping grid: the table column (named after the duct profile) and the damper
    /// types that may be chosen in it.
    /// </summary>
    public class MappingColumnData
    {
        public MappingColumnData(DataColumn additionalColumn, List<MappingElementInfo> elementsForColumn)
        {
            AdditionalColumn = additionalColumn;
            ElementsForColumn = elementsForColumn;
        }

        public DataColumn AdditionalColumn { get; set; }

        public List<MappingElementInfo> ElementsForColumn { get; set; }
    }
}
