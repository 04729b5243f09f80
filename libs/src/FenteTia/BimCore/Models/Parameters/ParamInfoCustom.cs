using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.Common.ValueConverter;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.Wpf.Extensions.Enums;

namespace FenteTia.BimCore.Models.Parameters
{
    /// <summary>
    /// A parameter of the program's own. On an element that <see cref="IsParamValidForElement"/> accepts, its value is
    /// the property that <see cref="PropertyValueProvider"/> / <see cref="PropertyValueSetter"/> read and write;
    /// elsewhere, and on a plain model element, it is the model parameter that <see cref="ParameterProvider"/> finds,
    /// in the model's own units; read as text it is passed through <see cref="ValueConverterFromApi"/> (shown units).
    /// <see cref="ValueConverterToApi"/> is the way back, for whoever takes a shown value.
    /// </summary>
    public class ParamInfoCustom : IParamInfoCustom, IAlternativeParamInfo
    {
        public string NameSource => $"{Name} ({Source})";
        public Enumerations.DisplayGroupType DisplayGroup { get; set; }

        /// <summary>True when the value can be written neither to the element nor to a model parameter.</summary>
        public bool IsReadOnly => PropertyValueSetter == null && ParameterProvider == null;

        /// <summary>This parameter where it holds a value of its own for the element, else the model parameter it stands for.</summary>
        public IParamInfo GetParameter(IBimElement element) => HasProperty(element) || ActualParamInfo == null ? this : ActualParamInfo;

        public string Name { get; set; }
        public List<string> AlternativeNames { get; set; } = new List<string>();
        public string Uid { get; set; }
        public ParameterSource Source { get; set; }
        public ParameterValueType ValueType { get; set; }
        public StorageType ParamStorageType { get; set; }
        public ForgeTypeId Type { get; set; }
        public ForgeTypeId UT { get; set; }
        public ForgeTypeId DUT { get; set; }
        public BuiltInParameter OriginalBiP { get; set; } = BuiltInParameter.INVALID;
        public Func<IBimElement, bool> IsParamValidForElement { get; set; }
        public Func<IBimElement, object> PropertyValueProvider { get; set; }
        public Action<IBimElement, object> PropertyValueSetter { get; set; }
        public IValueConverter ValueConverterFromApi { get; set; } = new EmptyValueConverter();
        public IValueConverter ValueConverterToApi { get; set; } = new EmptyValueConverter();
        public IValueGeterAndSetter<Element, Parameter, object> ParameterProvider { get; set; }
        /// <summary>The model parameter of the same name met in a model, <see cref="SetActualParamInfo"/>.</summary>
        public IParamInfo ActualParamInfo { get; private set; }

        public void SetActualParamInfo(IParamInfo paramInfo) => ActualParamInfo = paramInfo;

        private bool HasProperty(IBimElement element) =>
            PropertyValueProvider != null && (IsParamValidForElement?.Invoke(element) ?? true);

        public object this[IBimElement element, bool instance = true, bool type = true, bool asString = false]
        {
            get
            {
                if (element == null)
                {
                    return null;
                }

                object value = HasProperty(element) ? PropertyValueProvider(element) : this[element.E, instance, type, false];
                if (!asString && value is bool flag && ParamStorageType == StorageType.Integer)
                {
                    // A Yes/No flag that the element holds as a bool is given as the model stores it: 1 or 0.
                    value = flag ? 1 : 0;
                }

                return asString ? value?.ToString() : value;
            }
            set
            {
                if (element == null)
                {
                    return;
                }

                if (HasProperty(element) && PropertyValueSetter != null)
                {
                    PropertyValueSetter(element, value);
                }
                else
                {
                    this[element.E, instance, type, asString] = value;
                }
            }
        }

        public virtual object this[Element element, bool instance = true, bool type = true, bool asString = false]
        {
            get
            {
                if (element == null || ParameterProvider == null)
                {
                    return null;
                }

                object value = ParameterProvider.Provide(element);
                return asString ? ValueConverterFromApi.Convert(value)?.ToString() : value;
            }
            set
            {
                if (element != null)
                {
                    ParameterProvider?.SetValue(element, value);
                }
            }
        }

        public override bool Equals(object obj) =>
            obj is IParamInfo other && (other.Uid == Uid || other.Name == Name && other.Source == Source);

        public override int GetHashCode() => Uid?.GetHashCode() ?? 0;
    }

    /// <summary>
    /// A parameter of the program's own whose values are the members of <see cref="EnumType"/>: the model keeps the
    /// member's text, which <see cref="AdditionalInternalConverter"/> turns into the member and back.
    /// </summary>
    public class ParamInfoCustomEnum : ParamInfoCustom, IEnumParamInfo
    {
        public Type EnumType { get; set; }
        public List<EnumerationMember> Members { get; set; } = new List<EnumerationMember>();
        public IValueConverter AdditionalInternalConverter { get; set; } = new EmptyValueConverter();

        public override object this[Element element, bool instance = true, bool type = true, bool asString = false]
        {
            get
            {
                object value = AdditionalInternalConverter.Convert(base[element, instance, type, false]);
                return asString ? value?.ToString() : value;
            }
            set => base[element, instance, type, asString] = AdditionalInternalConverter.Convert(value);
        }
    }

}
