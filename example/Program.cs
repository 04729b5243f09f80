// The start: a host program doing Revit's part and no more. It reads the add-in manifest, creates the application
// class it names and calls OnStartup on a stand-in UIControlledApplication, then prints the ribbon built and the
// docable menu. Given a model file and a command class, it opens the model, runs the command's Execute as Revit
// would, raises Idling, saves the model and prints the elements the run added, changed or removed.
//   CutOpening.Example.exe [model.xml CommandClass [output.xml]] [--manifest path.addin]
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Ac.AppApi.Controllers.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace CutOpening.Example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            List<string> rest = args.ToList();
            int m = rest.IndexOf("--manifest");
            string manifest = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FenteTia.CutOpening.addin");
            if (m >= 0 && m + 1 < rest.Count)
            {
                manifest = rest[m + 1];
                rest.RemoveRange(m, 2);
            }

            // Revit's part: the application add-in of the manifest, its assembly relative to the manifest.
            XElement addIn = XDocument.Load(manifest).Root.Elements("AddIn").First(a => (string)a.Attribute("Type") == "Application");
            string assemblyPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(manifest)), (string)addIn.Element("Assembly"));
            Assembly assembly = Assembly.LoadFrom(assemblyPath);
            var application = (IExternalApplication)assembly.CreateInstance((string)addIn.Element("FullClassName"));
            var controlled = new UIControlledApplication();
            Console.WriteLine($"{(string)addIn.Element("Name")}: OnStartup {application.OnStartup(controlled)}");
            Console.Write(controlled.Describe());

            UIApplication uiApp = controlled.UIApplication;
            // Types that can't be loaded here (windows, where WPF is missing) are left out, as the host leaves them.
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }

            foreach (Type type in types.Where(t => typeof(IDocableMenuCreator).IsAssignableFrom(t) && !t.IsAbstract))
            {
                Console.WriteLine($"Docable menu ({type.FullName})");
                try
                {
                    foreach (var group in ((IDocableMenuCreator)Activator.CreateInstance(type)).CreateDocableAplicationMenus(uiApp).MenuGroups)
                    {
                        Console.WriteLine($"  {group.Definition.Text}");
                        group.MenuItems.ForEach(i => Console.WriteLine($"    {i.Text} [{i.ClassName}]"));
                    }
                }
                catch (TypeLoadException e)
                {
                    // Under Mono a method naming a class that holds a WPF window can't be compiled: WPF is missing.
                    Console.WriteLine($"  not built here: {e.Message}");
                }
            }

            if (rest.Count < 2)
            {
                return 0;
            }

            Document document = uiApp.Application.OpenDocumentFile(rest[0]);
            uiApp.ActiveUIDocument = new UIDocument(document);
            Dictionary<string, string> before = Elements(document);
            Type commandType = types.FirstOrDefault(t => t.FullName == rest[1] || t.Name == rest[1]);
            if (!(commandType != null && Activator.CreateInstance(commandType) is IExternalCommand command))
            {
                Console.WriteLine($"No external command {rest[1]} that can be loaded here in {assembly.GetName().Name} (under Mono a class holding a WPF window can't be).");
                return 1;
            }

            string message = string.Empty;
            Result result;
            try
            {
                result = command.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            }
            catch (Exception e)
            {
                // As Revit does, a command that throws has failed; the host reports it and goes on.
                result = Result.Failed;
                message = e.GetBaseException().Message;
            }

            Console.WriteLine($"{commandType.FullName}: {result} {message}");
            controlled.RaiseIdling();

            string output = rest.Count > 2 ? rest[2] : Path.ChangeExtension(rest[0], ".out.xml");
            document.SaveAs(output);
            Dictionary<string, string> after = Elements(document);
            Console.WriteLine($"Saved {output}");
            foreach (var e in after.Where(e => !before.ContainsKey(e.Key)))
            {
                Console.WriteLine($"  added {e.Key}");
            }

            foreach (var e in after.Where(e => before.TryGetValue(e.Key, out string old) && old != e.Value))
            {
                Console.WriteLine($"  changed {e.Key}");
            }

            foreach (var e in before.Where(e => !after.ContainsKey(e.Key)))
            {
                Console.WriteLine($"  removed {e.Key}");
            }

            Console.WriteLine($"{after.Count} elements; {after.Count(e => !before.ContainsKey(e.Key))} added, " +
                $"{after.Count(e => before.TryGetValue(e.Key, out string old) && old != e.Value)} changed, {before.Count(e => !after.ContainsKey(e.Key))} removed");
            return 0;
        }

        /// <summary>The document's elements as the model file writes them, by "id kind name".</summary>
        private static Dictionary<string, string> Elements(Document document)
        {
            string path = Path.GetTempFileName();
            string documentPath = document.PathName, title = document.Title;
            document.SaveAs(path);
            document.PathName = documentPath;
            document.Title = title;
            XDocument model = XDocument.Load(path);
            File.Delete(path);
            return model.Root.Elements("Element").ToDictionary(
                e => $"{(string)e.Attribute("Id")} {(string)e.Attribute("Kind")} \"{(string)e.Attribute("Name")}\"", e => e.ToString());
        }
    }
}
