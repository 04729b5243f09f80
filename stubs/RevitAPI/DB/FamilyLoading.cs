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
        /// <c>&lt;Family Name="..." Category="OST_GenericModel"&gt;&lt;Symbol Name="..."/&gt;...&lt;/Family&gt;</c>; any other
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

                    symbolNames.AddRange(xml.Elements("Symbol").Select(s => (string)s.Attribute("Name")).Where(s => !string.IsNullOrEmpty(s)));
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
                    new FamilySymbol(existing, symbolName);
                }

                family = existing;
                return true;
            }

            family = new Family(this, Settings.Categories.get_Item(category), name);
            foreach (string symbolName in symbolNames)
            {
                new FamilySymbol(family, symbolName);
            }

            return true;
        }
    }
}
