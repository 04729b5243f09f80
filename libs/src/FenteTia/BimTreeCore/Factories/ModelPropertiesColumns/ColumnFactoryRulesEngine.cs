using System.Windows.Controls;
using System.Windows.Data;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;

namespace FenteTia.BimTreeCore.Factories.ModelPropertiesColumns
{
    /// <summary>Makes the grid column of the parameters it is for.</summary>
    public interface IColumnFactoryRule
    {
        bool Predicate(IParamInfo pI);
        DataGridColumn Construct(ParamInfoViewModel pIVm);
    }

    /// <summary>
    /// Makes the grid column of a parameter by the first rule that is for it; without one, a text column of the value
    /// read for the row (<see cref="BimElementDisplayModel.ParameterValues"/>).
    /// </summary>
    public class ColumnFactoryRulesEngine
    {
        private readonly List<IColumnFactoryRule> _rules;

        public ColumnFactoryRulesEngine(params IColumnFactoryRule[] rules)
        {
            _rules = rules.ToList();
        }

        public DataGridColumn Construct(ParamInfoViewModel pIVm)
        {
            IColumnFactoryRule rule = _rules.FirstOrDefault(r => r.Predicate(pIVm.Pi));
            if (rule != null)
            {
                return rule.Construct(pIVm);
            }

            return new DataGridTextColumn
            {
                Header = pIVm,
                Binding = new Binding($"{nameof(BimElementDisplayModel.ParameterValues)}[{pIVm.Pi.Uid}]") { Mode = BindingMode.OneWay }
            };
        }
    }
}
