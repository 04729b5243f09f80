using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Ac.Products
{
    /// <summary>
    /// Description of an installed product package: its definition, versions, parameters and the components (add-ins)
    /// it holds. It is read from the file <see cref="FileName"/> shipped in the folder of the add-in assembly.
    /// </summary>
    [XmlRoot("Package")]
    public class Package
    {
        /// <summary>Name of the package description file next to the add-in assembly.</summary>
        public const string FileName = "Package.xml";

        public PackageDefinition Definition { get; set; } = new PackageDefinition();

        public string DisplayName { get; set; }

        public int VersionMinor { get; set; }

        public int VersionBuild { get; set; }

        public ParameterCollection Parameters { get; set; } = new ParameterCollection();

        public ComponentCollection Components { get; set; } = new ComponentCollection();

        /// <summary>
        /// Reads the description of the package the calling add-in belongs to from <see cref="FileName"/> in the
        /// folder of the calling assembly; null when there is no such file or it cannot be read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Package Load()
        {
            string assemblyLocation = Assembly.GetCallingAssembly().Location;
            return string.IsNullOrEmpty(assemblyLocation) ? null : Load(Path.GetDirectoryName(assemblyLocation));
        }

        private static Package Load(string folder)
        {
            string path = Path.Combine(folder ?? string.Empty, FileName);
            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                using (var stream = File.OpenRead(path))
                {
                    return (Package)new XmlSerializer(typeof(Package)).Deserialize(stream);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }

    /// <summary>Identity and major version of a package.</summary>
    public class PackageDefinition
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int VersionMajor { get; set; }
    }

    /// <summary>One add-in of a package.</summary>
    public class Component
    {
        public ComponentDefinition Definition { get; set; } = new ComponentDefinition();

        public string DisplayName { get; set; }

        public ParameterCollection Parameters { get; set; } = new ParameterCollection();
    }

    /// <summary>Identity of a component.</summary>
    public class ComponentDefinition
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }
    }

    /// <summary>The components of a package.</summary>
    public class ComponentCollection : List<Component>
    {
        /// <summary>The component whose definition has the id <paramref name="id"/> (case ignored); null when there is none.</summary>
        public Component GetComponent(string id)
        {
            return Find(c => string.Equals(c?.Definition?.Id, id, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>A named text value of a package or component.</summary>
    public class Parameter
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <summary>The named values of a package or component.</summary>
    public class ParameterCollection : List<Parameter>
    {
        /// <summary>Value of the parameter <paramref name="name"/>; null when there is none.</summary>
        public string GetValue(string name)
        {
            return Find(p => p?.Name == name)?.Value;
        }
    }
}
