using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels
{
    /// <summary>
    /// A row of the elements grid: an element of a group of rows (a clash and its elements), its place in the group
    /// and the values read of its parameters.
    /// </summary>
    public class BimElementDisplayModel : BindableBase
    {
        private bool _isItemVisible = true;
        private Dictionary<string, object> _parameterValues = new Dictionary<string, object>();

        public BimElementDisplayModel(string groupId, string id, string elementUid, int orderIndex, IBimElement value)
        {
            GroupId = groupId;
            Id = id;
            ElementUid = elementUid;
            OrderIndex = orderIndex;
            Value = value;
        }

        /// <summary>The group of rows, selected together.</summary>
        public string GroupId { get; }
        public string Id { get; }
        public string ElementUid { get; }
        public int OrderIndex { get; }
        public IBimElement Value { get; }

        /// <summary>Whether the row ends its group (drawn with a line below it).</summary>
        public bool LastInGroup { get; set; }

        public bool IsItemVisible
        {
            get => _isItemVisible;
            set => SetProperty(ref _isItemVisible, value);
        }

        /// <summary>The parameter values read for the grid, by parameter id.</summary>
        public Dictionary<string, object> ParameterValues
        {
            get => _parameterValues;
            set => SetProperty(ref _parameterValues, value);
        }
    }

    /// <summary>A column of the elements grid: the parameter it shows.</summary>
    public class ParamInfoViewModel : BindableBase
    {
        public ParamInfoViewModel(IParamInfo pi)
        {
            Pi = pi;
        }

        public IParamInfo Pi { get; }

        public override string ToString() => Pi?.Name;
    }
}
