using Autodesk.Revit.DB;

namespace FenteTia.ElementUtils
{
    public enum LoadFamilyResult
    {
        Success,
        AlreadyLoaded,
        FileNotFound,
        Failed
    }

    /// <summary>Loading families from files into a document.</summary>
    public static class FamilyLoaderUtilities
    {
        /// <summary>Always overwrites a family found in the project, with its parameter values.</summary>
        private class OverwriteOptions : IFamilyLoadOptions
        {
            public bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
            {
                overwriteParameterValues = true;
                return true;
            }

            public bool OnSharedFamilyFound(Family sharedFamily, bool familyInUse, out FamilySource source, out bool overwriteParameterValues)
            {
                source = FamilySource.Family;
                overwriteParameterValues = true;
                return true;
            }
        }

        /// <summary>
        /// Loads the family of the file; a family of that name in the project is kept as it is (AlreadyLoaded). With
        /// <paramref name="inOwnTransaction"/> the load runs in a transaction named <paramref name="transactionName"/>.
        /// </summary>
        public static Family LoadFamily(Document document, string path, bool inOwnTransaction, out LoadFamilyResult result, string transactionName)
        {
            result = LoadFamilyResult.Failed;
            if (!System.IO.File.Exists(path))
            {
                result = LoadFamilyResult.FileNotFound;
                return null;
            }

            string name = System.IO.Path.GetFileNameWithoutExtension(path);
            Family loaded = document.GetFamilyByName(name);
            if (loaded != null)
            {
                result = LoadFamilyResult.AlreadyLoaded;
                return loaded;
            }

            LoadFamilyResult outcome = LoadFamilyResult.Failed;
            Family family = null;
            InTransaction(document, inOwnTransaction, transactionName, () =>
            {
                if (document.LoadFamily(path, out family))
                {
                    outcome = LoadFamilyResult.Success;
                }
            });
            result = outcome;
            return family;
        }

        /// <summary>Loads the family of the file, overwriting a family of that name in the project.</summary>
        /// <summary>As the other overload; the transaction, when one of its own is asked for, is named <paramref name="transactionName"/>.</summary>
        public static Family LoadFamilyOverwriteExisting(Document document, string path, bool inOwnTransaction, out LoadFamilyResult result, string transactionName)
        {
            result = default;
            return LoadFamilyOverwriteExisting(document, path, inOwnTransaction, ref result);
        }

        public static Family LoadFamilyOverwriteExisting(Document document, string path, bool inOwnTransaction, ref LoadFamilyResult result)
        {
            if (!System.IO.File.Exists(path))
            {
                result = LoadFamilyResult.FileNotFound;
                return null;
            }

            Family family = null;
            LoadFamilyResult outcome = LoadFamilyResult.Failed;
            InTransaction(document, inOwnTransaction, "Load family", () =>
            {
                if (document.LoadFamily(path, new OverwriteOptions(), out family))
                {
                    outcome = LoadFamilyResult.Success;
                }
            });
            result = outcome;
            return family;
        }

        /// <summary>
        /// Loads the families of the .rfa files of a folder (with <paramref name="searchOption"/>), whose names contain
        /// <paramref name="nameFilter"/> (all when it is empty). With <paramref name="overwriteExisting"/> families found in
        /// the project are overwritten; with <paramref name="inOwnTransaction"/> the loads run in a transaction named
        /// <paramref name="transactionName"/>; with <paramref name="activateSymbols"/> the loaded types are activated; with
        /// <paramref name="stopOnError"/> the first failing file ends the loading. The other flags show progress, skip
        /// families loaded already and regenerate the document at the end. Returns the loaded families.
        /// </summary>
        public static List<Family> LoadAllRfaFromLibrary(Document document, string libraryPath, bool overwriteExisting, string nameFilter,
            string transactionName, bool showProgress, System.IO.SearchOption searchOption, bool inOwnTransaction, bool stopOnError, bool skipLoaded,
            bool activateSymbols)
        {
            var families = new List<Family>();
            if (!System.IO.Directory.Exists(libraryPath))
            {
                return families;
            }

            List<string> files = System.IO.Directory.GetFiles(libraryPath, "*.rfa", searchOption)
                .Where(f => string.IsNullOrEmpty(nameFilter) || System.IO.Path.GetFileNameWithoutExtension(f).IndexOf(nameFilter, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList();
            InTransaction(document, inOwnTransaction, transactionName, () =>
            {
                for (int i = 0; i < files.Count; i++)
                {
                    string file = files[i];
                    if (showProgress)
                    {
                        System.Diagnostics.Trace.WriteLine($"[load families] {i + 1} / {files.Count}: {System.IO.Path.GetFileName(file)}");
                    }

                    if (skipLoaded && document.GetFamilyByName(System.IO.Path.GetFileNameWithoutExtension(file)) != null)
                    {
                        continue;
                    }

                    LoadFamilyResult result = LoadFamilyResult.Failed;
                    Family family = overwriteExisting
                        ? LoadFamilyOverwriteExisting(document, file, false, ref result)
                        : LoadFamily(document, file, false, out result, transactionName);
                    if (family == null && stopOnError)
                    {
                        break;
                    }

                    if (family != null)
                    {
                        families.Add(family);
                        if (activateSymbols)
                        {
                            foreach (ElementId id in family.GetFamilySymbolIds())
                            {
                                (document.GetElement(id) as FamilySymbol)?.Activate();
                            }
                        }
                    }
                }
            });
            return families;
        }

        private static void InTransaction(Document document, bool own, string name, Action action)
        {
            if (!own)
            {
                action();
                return;
            }

            using (var transaction = new Transaction(document, string.IsNullOrEmpty(name) ? "Load families" : name))
            {
                transaction.Start();
                action();
                transaction.Commit();
            }
        }
    }
}
