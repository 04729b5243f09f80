/*
 * Scans a folder of .rfa opening families, splits their names into round and rectangular lists and
 * keeps each name's file path, so that later requests can load families into the Revit document
 * when needed. CollectAvailableTypesNames has to run first, because it fills the two path
 * dictionaries that GetOpeningFamiliesPaths merges and LoadCompleteFamilies reads. The symbol
 * getters work out a family name and a type name, call LoadCompleteFamilies to make sure the
 * family is loaded, and then look the symbol up in the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using FenteTia.CollectionExtensions;
using FenteTia.CommonControls.UI.DialogService;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.Domain.DataStructures;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural;
using FenteTia.LoggingUtility;
using FenteTia.Utilities;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.Utilities.Comparers;

namespace FenteTia.CutOpening.BL.Infrastructure.OpeningSymbols
{
    public class OpeningSymbolsLibraryController
    {
        /// <summary>
        /// Keyed by family file name without extension, with the full .rfa path as value.
        /// CollectAvailableTypesNames adds or overwrites entries and nothing here removes them, so
        /// they build up across scans.
        /// </summary>
        public Dictionary<string, string> RectangularOpeningFamiliesPaths { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> RoundOpeningFamiliesPaths { get; set; } = new Dictionary<string, string>();

        private DocumentContainer _docH;
        private IMessageDialogService _messageDialogService;

        public OpeningSymbolsLibraryController(DocumentContainer docH)
        {
            _docH = docH;

            _messageDialogService = new MessageDialogService();
        }

        /// <summary>
        /// Runs synchronously and returns a task that has already completed. A filled result comes
        /// back only when both the round and the rectangular lists are non-empty. Otherwise a
        /// dialog naming the folder is shown and a new empty result is returned, but the path
        /// dictionaries keep whatever the scan found. Exceptions are logged and also give an empty
        /// result.
        /// </summary>
        public Task<OpeningFamilySymbolNames> CollectAvailableTypesNames(string libraryLocation)
        {
            try
            {
                var result = new OpeningFamilySymbolNames();

                if (!string.IsNullOrEmpty(libraryLocation) && Directory.Exists(libraryLocation))
                {
                    var openingFileNames = Directory.GetFiles(libraryLocation, "*.rfa");

                    foreach (var openingFileName in openingFileNames)
                    {
                        var name = Path.GetFileNameWithoutExtension(openingFileName);

                        // "Round" is tested first and case-sensitively, so a name containing both
                        // words is treated as round. A name containing neither word is ignored.
                        if (name.Contains("Round"))
                        {
                            result.RoundOpenings.Add(name);
                            RoundOpeningFamiliesPaths[name] = openingFileName;
                        }
                        else if (name.Contains("Rectangular"))
                        {
                            result.RectOpenings.Add(name);
                            RectangularOpeningFamiliesPaths[name] = openingFileName;
                        }
                    }
                }

                var comparer = new AlphanumComparatorIvariantCultureInfo<string>();
                
                if (!result.RoundOpenings.IsNullOrEmptyIList())
                {
                    result.RoundOpenings.Sort(comparer);
                }

                if (!result.RectOpenings.IsNullOrEmptyIList())
                {
                    result.RectOpenings.Sort(comparer);
                }

                if (!result.RoundOpenings.IsNullOrEmptyIList() && !result.RectOpenings.IsNullOrEmptyIList())
                {
                    return Task.FromResult(result);
                }

                var sign = ConfigAppDomain.GetComponentName();
                _messageDialogService.ShowOkDialog(sign, 
                    string.Format(CutOpeningMui.GetString("messageNoFamiliesInLibrary"), libraryLocation), MessageDialogResult.Okay);
            }
            catch (Exception e)
            {
                Logger.WriteLine(e);
            }

            return Task.FromResult(new OpeningFamilySymbolNames());
        }

        /// <summary>
        /// Returns the RectangularOpeningFamiliesPaths instance itself with the round entries added
        /// into it, so after a call that dictionary also holds the round paths. When a name appears
        /// in both, the rectangular path is kept.
        /// </summary>
        public Dictionary<string, string> GetOpeningFamiliesPaths()
        {
            var allFamilyPaths = RectangularOpeningFamiliesPaths ?? new Dictionary<string, string>();

            foreach (var kvp in RoundOpeningFamiliesPaths)
            {
                if (!allFamilyPaths.ContainsKey(kvp.Key))
                {
                    allFamilyPaths.Add(kvp.Key, kvp.Value);
                }
            }

            return allFamilyPaths;
        }

        /// <summary>
        /// Makes sure each (family name, type name) pair exists as a symbol in the MEP opening
        /// categories, loading the family from its library path when needed. Returns true only when
        /// every pair is found at the end, and an empty sequence gives true. A pair with both parts
        /// blank is counted in old but never in targetConverted, so it makes the result false. A
        /// failure on one item is logged and leaves that item uncounted.
        /// </summary>
        public bool LoadCompleteFamilies(IEnumerable<(string, string)> items)
        {
            var symbols = _docH.Doc.GetFamilySymbolsOfCategories(GlobalParametersOpenings.MepOpeningCategories)
                .ToList();
            var old = 0;
            var targetConverted = 0;

            var allFamilyPaths = GetOpeningFamiliesPaths();

            foreach (var item in items)
            {
                old++;

                try
                {
                    if (string.IsNullOrWhiteSpace(item.Item1) && string.IsNullOrWhiteSpace(item.Item2))
                    {
                        continue;
                    }

                    if (symbols.FindFirstExt(s => s.FamilyName == item.Item1 && s.Name == item.Item2) != null)
                    {
                        targetConverted++;
                        continue;
                    }

                    if (allFamilyPaths.ContainsKey(item.Item1))
                    {
                        LoadFamilyResult r = default;
                        // If a family of this name is already loaded but lacks the type, the file
                        // is loaded over it. Otherwise a plain load is tried first, and if it
                        // returns no symbol the overwrite load is tried.
                        if (symbols.FindFirstExt(s => s.FamilyName == item.Item1) != null)
                        {
                            FamilyLoaderUtilities.LoadFamilyOverwriteExisting(_docH.Doc,
                                allFamilyPaths[item.Item1], false, out r, string.Empty);
                        }
                        else
                        {
                            var sym = FamilyLoaderUtilities.LoadFamily(_docH.Doc,
                                allFamilyPaths[item.Item1], false, out r,
                                ConfigAppDomain.GetComponentDisplayName());

                            if (sym == null)
                            {
                                FamilyLoaderUtilities.LoadFamilyOverwriteExisting(_docH.Doc,
                                    allFamilyPaths[item.Item1], false, out r, string.Empty);
                            }
                        }
                    }

                    // Symbols are collected again so that the check below sees what the load
                    // added. A family name not found in the library reaches this check with
                    // nothing loaded.
                    symbols = _docH.Doc.GetFamilySymbolsOfCategories(GlobalParametersOpenings.MepOpeningCategories)
                        .ToList();

                    if (symbols.FindFirstExt(s => s.FamilyName == item.Item1 && s.Name == item.Item2) != null)
                    {
                        targetConverted++;
                    }
                }
                catch (Exception e)
                {
                    Logger.WriteLine(e);
                }
            }

            return old == targetConverted;
        }

        /// <summary>
        /// Maps a round family name to its rectangular counterpart by replacing the substring,
        /// derives the type name, loads the family if needed and returns the symbol found in the
        /// document.
        /// </summary>
        public FamilySymbol GetRectangularSymbol(string family)
        {
            var rectFamily = family.Replace("Round", "Rectangular");

            var typeName = GetTypeNameByFamilyName(rectFamily, _docH);
            LoadCompleteFamilies(new List<(string, string)> { (rectFamily, typeName) });

            return _docH.Doc.FindFamilySymbol((rectFamily, typeName));
        }

        public FamilySymbol GetRoundSymbol(string family)
        {
            var roundFamily = family.Replace("Rectangular", "Round");

            var typeName = GetTypeNameByFamilyName(roundFamily, _docH);
            LoadCompleteFamilies(new List<(string, string)> { (roundFamily, typeName) });

            return _docH.Doc.FindFamilySymbol((roundFamily, typeName));
        }

        /// <summary>
        /// Any name without "Round" is treated as rectangular and is mapped to round.
        /// </summary>
        public FamilySymbol GetOppositeSymbol(string family)
        {
            if (!family.Contains("Round"))
            {
                return GetRoundSymbol(family);
            }
            return GetRectangularSymbol(family);
        }

        /// <summary>
        /// Every shape other than Rectangular goes through the round path.
        /// </summary>
        public FamilySymbol GetFamilySymbol(string family, OpeningShape shape)
        {
            if (shape == OpeningShape.Rectangular)
            {
                return GetRectangularSymbol(family);
            }
            return GetRoundSymbol(family);
        }

        public FamilySymbol GetFamilySymbol(string family, string typeName)
        {
            LoadCompleteFamilies(new List<(string, string)> { (family, typeName) });

            return _docH.Doc.FindFamilySymbol((family, typeName));
        }

        /// <summary>
        /// Removes the first character of the display unit system's name followed by an underscore,
        /// then "Solid" and "with Sleeve", and trims the result. For example, if that character is
        /// M, "M_Rectangular Solid" becomes "Rectangular".
        /// </summary>
        public static string GetTypeNameByFamilyName(string family, DocumentContainer docH)
        {
            return family
                .Replace($"{docH.DisplayUnitSystem.ToString()[0]}_", "")
                .Replace("Solid", "")
                .Replace("with Sleeve", "")
                .Trim();
        }
    }
}
