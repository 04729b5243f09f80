using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.BimCore.Services.Parameters.ParameterValues
{
    /// <summary>
    /// Reads and writes the value of the parameter that <see cref="ParameterProvider"/> finds on an element, as
    /// <typeparamref name="T"/>. An element without that parameter, or with an empty one, reads null where
    /// <c>nullWhenMissing</c> was asked, else the default value.
    /// </summary>
    public abstract class ByParamValueProvider<T> : IValueGeterAndSetter<Element, Parameter, object>
    {
        private readonly bool _nullWhenMissing;

        protected ByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider, bool nullWhenMissing)
        {
            ParameterProvider = parameterProvider;
            _nullWhenMissing = nullWhenMissing;
        }

        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public object Provide(Element element)
        {
            Parameter parameter = ParameterProvider?.Provide(element);
            if (parameter == null || !parameter.HasValue)
            {
                return _nullWhenMissing ? null : (object)default(T);
            }

            return Read(parameter);
        }

        public bool SetValue(Element element, object value)
        {
            Parameter parameter = ParameterProvider?.Provide(element);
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
        public DoubleByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider, bool nullWhenMissing = false)
            : base(parameterProvider, nullWhenMissing)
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
        public StringByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider, bool nullWhenMissing = false)
            : base(parameterProvider, nullWhenMissing)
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
        public IntegerByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider, bool nullWhenMissing = false)
            : base(parameterProvider, nullWhenMissing)
        {
        }

        protected override int Read(Parameter parameter) => parameter.AsInteger();

        protected override bool Write(Parameter parameter, object value) => parameter.Set(System.Convert.ToInt32(value));
    }
}
