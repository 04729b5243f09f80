// Stand-in for the Revit API (Autodesk.Revit.DB): loading families from files of a library folder.
namespace Autodesk.Revit.DB
{
    public enum FamilySource
    {
        Family = 0,
        Project = 1
    }

    /// <summary>What to do when a loaded family is in the project already.</summary>
    public interface IFamilyLoadOptions
    {
        bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues);
        bool OnSharedFamilyFound(Family sharedFamily, bool familyInUse, out FamilySource source, out bool overwriteParameterValues);
    }

    public partial class Document
    {
        /// <summary>
        /// Loads the family of a file. The stand-in reads a family file as XML:
        /// <c>&lt;Family Name="..." Category="OST_GenericModel"&gt;&lt;Symbol Name="..."/&gt;...&lt;Parameter Name="..."
        /// StorageType="Double" Instance="true" Value="..."/&gt;...&lt;Box Width="..." Height="..." Depth="..."/&gt;&lt;/Family&gt;</c>
        /// (an instance parameter goes on every placed instance, a type parameter on every type, each starting at its value;
        /// a parameter may name the built-in parameter it is, BuiltIn="FAMILY_WIDTH_PARAM"; the box, when given, is every
        /// instance's geometry, sized by the instance parameters it names); any other
        /// file gives a family named after the file with one type of the same name, of the generic model category.
        /// False, with <paramref name="family"/> null, when the file is missing or the family is loaded already.
        /// </summary>
        public bool LoadFamily(string fileName, out Family family) => LoadFamily(fileName, null, out family);

        /// <summary>As the other overload; a family loaded already is reloaded (its types added) when the options say so.</summary>
        public bool LoadFamily(string fileName, IFamilyLoadOptions options, out Family family)
        {
            family = null;
            if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName))
            {
                return false;
            }

            string name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            BuiltInCategory category = BuiltInCategory.OST_GenericModel;
            var symbolNames = new List<string>();
            var parameters = new List<Tuple<string, StorageType, bool, object, BuiltInParameter>>();
            string[] box = null;
            try
            {
                var xml = System.Xml.Linq.XDocument.Load(fileName).Root;
                if (xml?.Name.LocalName == "Family")
                {
                    name = (string)xml.Attribute("Name") ?? name;
                    if (Enum.TryParse((string)xml.Attribute("Category"), out BuiltInCategory c))
                    {
                        category = c;
                    }

                    box = xml.Element("Box") is System.Xml.Linq.XElement b ? new[] { (string)b.Attribute("Width"), (string)b.Attribute("Height"), (string)b.Attribute("Depth") } : null;
                    symbolNames.AddRange(xml.Elements("Symbol").Select(s => (string)s.Attribute("Name")).Where(s => !string.IsNullOrEmpty(s)));
                    foreach (System.Xml.Linq.XElement parameter in xml.Elements("Parameter"))
                    {
                        string parameterName = (string)parameter.Attribute("Name");
                        if (string.IsNullOrEmpty(parameterName) || !Enum.TryParse((string)parameter.Attribute("StorageType") ?? "Double", out StorageType storageType))
                        {
                            continue;
                        }

                        Enum.TryParse((string)parameter.Attribute("BuiltIn") ?? "INVALID", out BuiltInParameter builtIn);
                        parameters.Add(Tuple.Create(parameterName, storageType, (bool?)parameter.Attribute("Instance") ?? true, ParseValue((string)parameter.Attribute("Value"), storageType), builtIn));
                    }
                }
            }
            catch (System.Xml.XmlException)
            {
            }

            if (symbolNames.Count == 0)
            {
                symbolNames.Add(name);
            }

            Family existing = Elements.OfType<Family>().FirstOrDefault(f => f.Name == name);
            if (existing != null)
            {
                bool overwrite = false;
                if (options == null || !options.OnFamilyFound(false, out overwrite))
                {
                    return false;
                }

                foreach (string symbolName in symbolNames.Where(s => !Elements.OfType<FamilySymbol>().Any(fs => fs.Family == existing && fs.Name == s)))
                {
                    AddTypeParameters(new FamilySymbol(existing, symbolName), parameters);
                }

                family = existing;
                return true;
            }

            family = new Family(this, Settings.Categories.get_Item(category), name) { BoxParameters = box };
            foreach (Tuple<string, StorageType, bool, object, BuiltInParameter> parameter in parameters.Where(p => p.Item3))
            {
                family.AddInstanceParameter(parameter.Item1, parameter.Item2, parameter.Item4, parameter.Item5);
            }

            foreach (string symbolName in symbolNames)
            {
                AddTypeParameters(new FamilySymbol(family, symbolName), parameters);
            }

            return true;
        }

        private static void AddTypeParameters(FamilySymbol symbol, IEnumerable<Tuple<string, StorageType, bool, object, BuiltInParameter>> parameters)
        {
            foreach (Tuple<string, StorageType, bool, object, BuiltInParameter> parameter in parameters.Where(p => !p.Item3))
            {
                symbol.AddParameter(parameter.Item1, parameter.Item2, parameter.Item5).RawValue = parameter.Item4;
            }
        }

        /// <summary>A value of a family file, in internal units as written; null when it is missing or not of the type.</summary>
        private static object ParseValue(string text, StorageType storageType)
        {
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            switch (storageType)
            {
                case StorageType.Double:
                    return double.TryParse(text, System.Globalization.NumberStyles.Float, culture, out double d) ? d : (object)null;
                case StorageType.Integer:
                    return int.TryParse(text, System.Globalization.NumberStyles.Integer, culture, out int i) ? i : (object)null;
                case StorageType.String:
                    return text;
                case StorageType.ElementId:
                    return long.TryParse(text, System.Globalization.NumberStyles.Integer, culture, out long id) ? new ElementId(id) : null;
                default:
                    return null;
            }
        }
    }
}
