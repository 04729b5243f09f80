using System.IO;
using System.Xml.Serialization;

namespace FenteTia.Utilities.AppDomainUtils
{
    /// <summary>
    /// Files of the running add-in in the user's application data: the tool folder is
    /// %AppData%\FenteTia\&lt;component name recorded in <see cref="ConfigAppDomain"/>&gt; (%AppData%\FenteTia when none is
    /// recorded), and it is created when first asked for.
    /// </summary>
    public static class ApplicationData
    {
        private const string RootFolderName = "FenteTia";

        /// <summary>What <see cref="GetFileName(string, FileExistsAction)"/> does when the file already exists.</summary>
        public enum FileExistsAction
        {
            /// <summary>Gives the first free name "name_1.ext", "name_2.ext", ...</summary>
            CreateNextAvailableFile,
        }

        /// <summary>The tool folder, created when missing.</summary>
        public static string GetApplicationDataAndToolFolder()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), RootFolderName);
            string component = ConfigAppDomain.GetComponentName();
            if (!string.IsNullOrEmpty(component))
            {
                folder = Path.Combine(folder, component);
            }

            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Path of <paramref name="fileName"/> in the tool folder; with <paramref name="mustExist"/> null when there is
        /// no such file.
        /// </summary>
        public static string GetFileName(string fileName, bool mustExist)
        {
            string path = Path.Combine(GetApplicationDataAndToolFolder(), fileName);
            return mustExist && !File.Exists(path) ? null : path;
        }

        /// <summary>Path of <paramref name="fileName"/> in the tool folder, handled by <paramref name="action"/> when that file exists.</summary>
        public static string GetFileName(string fileName, FileExistsAction action)
        {
            string path = Path.Combine(GetApplicationDataAndToolFolder(), fileName);
            if (!File.Exists(path))
            {
                return path;
            }

            string folder = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            for (int i = 1; ; i++)
            {
                string candidate = Path.Combine(folder, name + "_" + i + extension);
                if (!File.Exists(candidate))
                {
                    return candidate;
                }
            }
        }

        /// <summary>Copies the file <paramref name="sourcePath"/> to <paramref name="fileName"/> in the tool folder (replacing it) and returns the copy's path.</summary>
        public static string CopyFile2IsolatedStorage(string sourcePath, string fileName)
        {
            string target = Path.Combine(GetApplicationDataAndToolFolder(), fileName);
            File.Copy(sourcePath, target, true);
            return target;
        }

        /// <summary>Writes <paramref name="item"/> as XML to <paramref name="fileName"/> in the tool folder.</summary>
        public static void SerializeXml(object item, string fileName)
        {
            SerializeXmlWithPath(item, Path.Combine(GetApplicationDataAndToolFolder(), fileName));
        }

        /// <summary>Writes <paramref name="item"/> as XML to the file <paramref name="path"/>, creating its folder.</summary>
        public static void SerializeXmlWithPath(object item, string path)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            using (var stream = File.Create(path))
            {
                new XmlSerializer(item.GetType()).Serialize(stream, item);
            }
        }

        /// <summary>The <paramref name="type"/> object read from <paramref name="fileName"/> in the tool folder; null when there is no such file.</summary>
        public static object DeserializeXml(Type type, string fileName)
        {
            return DeserializeXmlFromPath(type, Path.Combine(GetApplicationDataAndToolFolder(), fileName));
        }

        /// <summary>
        /// The <paramref name="type"/> object read from the file <paramref name="path"/>; null when there is no such file.
        /// A file that cannot be read throws, or gives null when <paramref name="throwOnError"/> is false.
        /// </summary>
        public static object DeserializeXmlFromPath(Type type, string path, bool throwOnError = true)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }

            try
            {
                using (var stream = File.OpenRead(path))
                {
                    return new XmlSerializer(type).Deserialize(stream);
                }
            }
            catch (InvalidOperationException) when (!throwOnError)
            {
                return null;
            }
        }
    }
}
