using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.Models.Pair
{
    // Written for the build: a member the forms read that the first commit's parts of ElementPair lack.
    public partial class ElementPair
    {
        /// <summary>
        /// The model element the pair's row was read from when that is not the pair's own element (its parameters are
        /// then shown as virtual); null when the row shows the pair's own element.
        /// </summary>
        [XmlIgnore]
        public Element OriginalAPIElement { get; set; }
    }
}
