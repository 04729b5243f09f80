using System.Collections.Generic;

namespace FenteTia.CutOpening.Domain.DataStructures
{
    /// <summary>
    /// Objeto que guarda los nombres de los tipos de las familias de huecos 
    /// </summary>
    public class OpeningFamilySymbolNames
    {
        /// <summary>
        /// Type names of round opening families. Both lists start empty, never null, unless they
        /// are replaced.
        /// </summary>
        public List<string> RoundOpenings { get; set; } = new List<string>();
        public List<string> RectOpenings { get; set; } = new List<string>();
    }
}
