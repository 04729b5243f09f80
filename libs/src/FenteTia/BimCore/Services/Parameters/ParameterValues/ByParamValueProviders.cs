using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.BimCore.Services.Parameters.ParameterValues
{
    /// <summary>
    /// Reads and writes the value of the parameter that <see cref="ParameterProvider"/> finds on an element, as
    /// <typeparamref name="T"/>; with <c>searchInType</c>, the element's type is read when the element has no such
    /// parameter. No parameter, or an empty one, reads the default value.
    /// </summary>
    public abstract class ByParamValueProvider<T> : IValueGeterAndSetter<Element, Parameter, object>
    {
        private readonly bool _searchInType;

        protected ByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider, bool searchInType)
        {
            ParameterProvider = parameterProvider;
            _searchInType = searchInType;
        }

        private Parameter Find(Element element) =>
            ParameterProvider?.Provide(element) ?? (_searchInType && element != null ? ParameterProvider?.Provide(element.Document?.GetElement(element.GetTypeId())) : null);

        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public object Provide(Element element)
        {
            Parameter parameter = Find(element);
            if (parameter == null || !parameter.HasValue)
            {
                return default(T);
            }

            return Read(parameter);
        }

        public bool SetValue(Element element, object value)
        {
            Parameter parameter = Find(element);
            return parameter != null && !parameter.IsReadOnly && value != null && Write(parameter, value);
        }

        protected abstract T Read(Parameter parameter);

        protected abstract bool Write(Parameter parameter, object value);
    }
}

namespace FenteTia.BimCore.Services.Parameters.ParameterValues.Double
{
    /// <summary>A number parameter's value.</summary>
    public class DoubleByParamValueProvider : ByParamValueProvider<double>
    {
        public DoubleByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider, bool searchInType = false)
            : base(parameterProvider, searchInType)
        {
        }

        protected override double Read(Parameter parameter) => parameter.AsDouble();

        protected override bool Write(Parameter parameter, object value) => parameter.Set(System.Convert.ToDouble(value));
    }
}

namespace FenteTia.BimCore.Services.Parameters.ParameterValues.String
{
    /// <summary>A parameter's value as text (a number parameter's as its shown text).</summary>
    public class StringByParamValueProvider : ByParamValueProvider<string>
    {
        public StringByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider, bool searchInType = false)
            : base(parameterProvider, searchInType)
        {
        }

        protected override string Read(Parameter parameter) =>
            parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();

        protected override bool Write(Parameter parameter, object value) => parameter.StorageType switch
        {
            StorageType.Double => parameter.Set(System.Convert.ToDouble(value)),
            StorageType.Integer => parameter.Set(System.Convert.ToInt32(value)),
            _ => parameter.Set(value.ToString())
        };
    }
}

namespace FenteTia.BimCore.Services.Parameters.ParameterValues.Integer
{
    /// <summary>An integer parameter's value.</summary>
    public class IntegerByParamValueProvider : ByParamValueProvider<int>
    {
        public IntegerByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider, bool searchInType = false)
            : base(parameterProvider, searchInType)
        {
        }

        protected override int Read(Parameter parameter) => parameter.AsInteger();

        protected override bool Write(Parameter parameter, object value) => parameter.Set(System.Convert.ToInt32(value));
    }
}
