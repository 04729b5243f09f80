using Autodesk.Revit.DB;
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.ElementExtentions;

namespace FenteTia.BimCore.Services.Parameters
{
    /// <summary>Lists the parameters that the elements of some categories have.</summary>
    public interface IParamInfosByCategoriesProvider
    {
        IEnumerable<IParamInfo> Provide(List<BuiltInCategory> categories);
    }

    /// <summary>
    /// The parameters of the elements (and of their types) of the given categories in the current project, one per
    /// name; the family parameters of their families come from the provider set (none by default).
    /// </summary>
    public class ParamInfosByCategoriesProvider : IParamInfosByCategoriesProvider
    {
        private readonly DocumentContainer _docH;
        private IValueProvider<Element, IEnumerable<Parameter>> _familyParamsProvider = new EmptyElementParametersProvider();

        private ParamInfosByCategoriesProvider(DocumentContainer docH) => _docH = docH;

        public static ParamInfosByCategoriesProvider CreateDefault(DocumentContainer docH) => new ParamInfosByCategoriesProvider(docH);

        public ParamInfosByCategoriesProvider SetFamilyParamsProvider(IValueProvider<Element, IEnumerable<Parameter>> provider)
        {
            _familyParamsProvider = provider ?? new EmptyElementParametersProvider();
            return this;
        }

        public IEnumerable<IParamInfo> Provide(List<BuiltInCategory> categories)
        {
            var elements = new FilteredElementCollector(_docH.Doc).WhereElementIsNotElementType()
                .WherePasses(new ElementMulticategoryFilter(categories)).ToElements();
            var parameters = new List<IParamInfo>();
            foreach (Element element in elements)
            {
                Element type = _docH.Doc.GetElement(element.GetTypeId());
                var all = element.Parameters.Concat(type?.Parameters ?? new List<Parameter>()).Concat(_familyParamsProvider.Provide(element));
                foreach (Parameter parameter in all)
                {
                    if (parameters.All(p => p.Name != parameter.Definition.Name))
                    {
                        parameters.Add(new ParamInfoRevit(parameter.Definition, parameter.IsReadOnly));
                    }
                }
            }

            return parameters;
        }
    }

    /// <summary>Gives no parameters.</summary>
    public class EmptyElementParametersProvider : IValueProvider<Element, IEnumerable<Parameter>>
    {
        public IEnumerable<Parameter> Provide(Element item) => Enumerable.Empty<Parameter>();
    }

    /// <summary>Finds no parameter.</summary>
    public class EmptyParameterProvider : IValueProvider<Element, Parameter>
    {
        public Parameter Provide(Element item) => null;
    }

    /// <summary>
    /// A model parameter, found on an element by its built-in id or its name, on the element itself or on its type.
    /// </summary>
    public class ParamInfoRevit : IParamInfo
    {
        public ParamInfoRevit(Definition definition, bool isReadOnly)
        {
            IsReadOnly = isReadOnly;
            Name = definition.Name;
            OriginalBiP = definition.BuiltInParameter;
            ParamStorageType = definition.StorageType;
            Source = definition.IsShared ? ParameterSource.RevitShared : ParameterSource.RevitParam;
            Uid = definition.IsShared ? definition.GUID.ToString() : OriginalBiP != BuiltInParameter.INVALID ? ((long)OriginalBiP).ToString() : Name;
            ValueType = ParamStorageType == StorageType.String ? ParameterValueType.String : ParameterValueType.RealNumber;
            BiPG = definition.GetGroupTypeId();
            ParameterProvider = new ParameterValues.String.StringByParamValueProvider(new ValueConverter.ParameterByMultiParameterNamesProvider(Name, true));
        }

        public IValueGeterAndSetter<Element, Parameter, object> ParameterProvider { get; }

        public string NameSource => $"{Name} ({Source})";
        public Enumerations.DisplayGroupType DisplayGroup { get; set; }

        /// <summary>Whether the model parameter it was found from is read-only.</summary>
        public bool IsReadOnly { get; }

        public Common.ValueConverter.IValueConverter ValueConverterFromApi { get; } = new ValueConverter.EmptyValueConverter();

        public string Name { get; }
        public string Uid { get; }

        /// <summary>The built-in parameter (when it is one) and the group it is shown in, as the import filters read them.</summary>
        public BuiltInParameter? BiP => OriginalBiP == BuiltInParameter.INVALID ? (BuiltInParameter?)null : OriginalBiP;
        public ForgeTypeId BiPG { get; }
        public ParameterSource Source { get; }
        public ParameterValueType ValueType { get; }
        public StorageType ParamStorageType { get; }
        public BuiltInParameter OriginalBiP { get; }

        private Parameter Find(Element element, bool instance, bool type)
        {
            Parameter found = null;
            if (instance)
            {
                found = OriginalBiP != BuiltInParameter.INVALID ? element.get_Parameter(OriginalBiP) : element.LookupParameter(Name);
            }

            if (found == null && type && element.Document?.GetElement(element.GetTypeId()) is Element elementType)
            {
                found = OriginalBiP != BuiltInParameter.INVALID ? elementType.get_Parameter(OriginalBiP) : elementType.LookupParameter(Name);
            }

            return found;
        }

        public object this[IBimElement element, bool instance = true, bool type = true, bool asString = false]
        {
            get => this[element?.E, instance, type, asString];
            set => this[element?.E, instance, type, asString] = value;
        }

        public object this[Element element, bool instance = true, bool type = true, bool asString = false]
        {
            get
            {
                Parameter parameter = element == null ? null : Find(element, instance, type);
                if (parameter == null || !parameter.HasValue)
                {
                    return null;
                }

                if (asString)
                {
                    return parameter.AsValueString();
                }

                return parameter.StorageType switch
                {
                    StorageType.Double => parameter.AsDouble(),
                    StorageType.Integer => parameter.AsInteger(),
                    StorageType.ElementId => parameter.AsElementId(),
                    _ => parameter.AsString()
                };
            }
            set
            {
                Parameter parameter = element == null ? null : Find(element, instance, type);
                if (parameter == null || value == null)
                {
                    return;
                }

                switch (parameter.StorageType)
                {
                    case StorageType.Double: parameter.Set(System.Convert.ToDouble(value)); break;
                    case StorageType.Integer: parameter.Set(System.Convert.ToInt32(value)); break;
                    case StorageType.ElementId: parameter.Set(value as ElementId); break;
                    default: parameter.Set(value.ToString()); break;
                }
            }
        }

        public override bool Equals(object obj) => obj is IParamInfo other && other.Uid == Uid;

        public override int GetHashCode() => Uid?.GetHashCode() ?? 0;
    }
}
