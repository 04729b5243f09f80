using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace FenteTia.ElementExtentions
{
    /// <summary>
    /// A parameter to read, show or write, with a value: <see cref="Value"/> as shown to the user,
    /// <see cref="ApiValue"/> as stored (internal units, an id's number).
    /// </summary>
    public class ParameterInfo : ParameterInfoBase
    {
        /// <summary>A picker entry that is no parameter of the model.</summary>
        public bool Virtual { get; set; }

        /// <summary>The entry's id in a picker.</summary>
        public string Uid { get; set; }

        public ParameterInfo()
        {
        }

        public ParameterInfo(string name, StorageType storageType) : base(name, storageType)
        {
        }

        /// <summary>Describes a parameter of an element; with <paramref name="readValue"/> its value is read too.</summary>
        public ParameterInfo(Parameter parameter, bool readValue) : base(parameter.Definition.Name, parameter.StorageType)
        {
            P = parameter;
            IsReadOnly = parameter.IsReadOnly;
            IsShared = parameter.IsShared;
            Instance = !(parameter.Element is ElementType);
            UnitType = parameter.Definition.GetDataType();
            BuiltinParam = parameter.Definition.BuiltInParameter;
            ParameterId = parameter.Id.Value;
            GUID = parameter.IsShared ? parameter.GUID.ToString() : string.Empty;
            ParameterGroup = parameter.Definition.GetGroupTypeId();
            Group = LabelUtils.GetLabelForGroup(ParameterGroup);
            if (readValue)
            {
                Value = parameter.AsValueString() ?? string.Empty;
                ApiValue = parameter.StorageType switch
                {
                    StorageType.Double => parameter.AsDouble().ToString("R", System.Globalization.CultureInfo.InvariantCulture),
                    StorageType.Integer => parameter.AsInteger().ToString(),
                    StorageType.ElementId => parameter.AsElementId().Value.ToString(),
                    _ => parameter.AsString() ?? string.Empty
                };
            }
        }

        /// <summary>The parameter this entry was read from; null for one made by name.</summary>
        [XmlIgnore]
        public Parameter P { get; set; }

        /// <summary>True for a built-in parameter.</summary>
        [XmlIgnore]
        public bool IsBuiltinParameter => BuiltinParam != BuiltInParameter.INVALID;

        /// <summary>True when both name the same parameter: the same built-in id, shared GUID, or name and storage type.</summary>
        public bool IsEqual(ParameterInfo other)
        {
            if (other == null)
            {
                return false;
            }

            if (IsBuiltinParameter || other.IsBuiltinParameter)
            {
                return BuiltinParam == other.BuiltinParam;
            }

            if (!string.IsNullOrEmpty(GUID) || !string.IsNullOrEmpty(other.GUID))
            {
                return string.Equals(GUID, other.GUID, StringComparison.OrdinalIgnoreCase);
            }

            return Name == other.Name && StorageType == other.StorageType;
        }

        /// <summary>The name to show for the parameter: its own, or the label of its built-in parameter when it has none.</summary>
        public static string GetParameterInfoName(ParameterInfo info) =>
            !string.IsNullOrEmpty(info?.Name) ? info.Name : info == null ? string.Empty : LabelUtils.GetLabelFor(info.BuiltinParam);

        /// <summary>Copies this description and value into <paramref name="target"/>.</summary>
        public void ClonePi(ParameterInfo target)
        {
            target.Name = Name;
            target.StorageType = StorageType;
            target.ParameterId = ParameterId;
            target.BuiltinParam = BuiltinParam;
            target.GUID = GUID;
            target.Group = Group;
            target.ParameterGroup = ParameterGroup;
            target.Value = Value;
            target.ApiValue = ApiValue;
        }

        /// <summary>The name of the group the parameter is shown in.</summary>
        public string Group { get; set; } = string.Empty;

        /// <summary>The group's type id; not kept in files.</summary>
        [XmlIgnore]
        public ForgeTypeId ParameterGroup { get; set; }

        public string Value { get; set; } = string.Empty;
        public string ApiValue { get; set; } = string.Empty;

        /// <summary>The stored value as a number; 0 when it is not one.</summary>
        [XmlIgnore]
        public double ApiValueDouble
        {
            get => double.TryParse(ApiValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : 0;
            set => ApiValue = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool IsReadOnly { get; set; }

        public bool IsShared { get; set; }

        /// <summary>An instance parameter (not one of the element's type).</summary>
        public bool Instance { get; set; } = true;

        /// <summary>The spec of the parameter's value (length, text, ...).</summary>
        [XmlIgnore]
        public ForgeTypeId UnitType { get; set; }

        /// <summary>The key of the parameter's localized name, for parameters the tool names itself.</summary>
        public string mlCode { get; set; }

        /// <summary>The "Mark" parameter.</summary>
        public static ParameterInfo GetMarkParameterInfo() =>
            new ParameterInfo(LabelUtils.GetLabelFor(BuiltInParameter.ALL_MODEL_MARK), StorageType.String)
            {
                BuiltinParam = BuiltInParameter.ALL_MODEL_MARK,
                ParameterId = (long)BuiltInParameter.ALL_MODEL_MARK,
                ParameterGroup = GroupTypeId.IdentityData,
                Group = LabelUtils.GetLabelForGroup(GroupTypeId.IdentityData)
            };

        /// <summary>
        /// The element's parameter that <paramref name="info"/> names: by built-in id, else by shared GUID, else by name;
        /// on the element first, then on its type. Null when there is none.
        /// </summary>
        public static Parameter GetParameter(Element element, ParameterInfo info)
        {
            if (element == null || info == null)
            {
                return null;
            }

            Element type = element.Document.GetElement(element.GetTypeId());
            foreach (Element e in new[] { element, type })
            {
                if (e == null)
                {
                    continue;
                }

                Parameter found = info.BuiltinParam != BuiltInParameter.INVALID ? e.get_Parameter(info.BuiltinParam) : null;
                if (found == null && Guid.TryParse(info.GUID, out Guid guid))
                {
                    found = e.Parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);
                }

                found ??= string.IsNullOrEmpty(info.Name) ? null : e.LookupParameter(info.Name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
