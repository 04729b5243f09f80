using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;

namespace FenteTia.BimTreeCore.UI.Model
{
    /// <summary>The rows and the parameters (columns) of the cells selected in the elements grid; none when empty.</summary>
    public class DataGridSelectionChangedArgs
    {
        public List<BimElementDisplayModel> Elements { get; set; }
        public List<IParamInfo> Parameters { get; set; }
    }
}
