/*
 * Decides which Revit categories count as hosts, cutting elements and opening families, and tests
 * elements against them. Each set is built on first access of its property and cached in a static
 * field. A GlobalParametersOpenings flag read during that build therefore stays fixed for later
 * calls. Composite sets are assembled from smaller ones: hosts take in the structural host set,
 * and cutting categories combine MEP curves, fittings, fabrication parts, accessories and, when
 * IsPro is set, structural elements. The Is...Co predicates pair a connector or shape check from
 * other utilities with membership in these sets, log exceptions and return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.CollectionExtensions;
using FenteTia.ElementUtils.ExtensionMethods;
using FenteTia.LoggingUtility;
using FenteTia.MepUtils.MepExtensionMethods;
using FenteTia.Utilities.Extensions;
using FenteTia.CutOpening.Structural;

namespace FenteTia.CutOpening.BL.ExtensionMethods
{
    public static class SupportedCategoriesUtils
    {
        /// <summary>
        /// Backing caches for the properties below. Null means the set has not been built yet.
        /// Categories are stored as long ids so they can be compared with GetCategoryId.
        /// </summary>
        private static HashSet<long> _supportedHostCategories;
        private static HashSet<BuiltInCategory> _supportedSupplementaryHostCategories;
        private static HashSet<long> _supportedStructuralHostCategories;
        private static HashSet<long> _supportedCuttingCategories;
        private static HashSet<long> _supportedMepCurvesCuttingCategories;
        private static HashSet<long> _supportedMepFabricationCurvesCuttingCategories;
        private static HashSet<long> _supportedAccessoriesCuttingCategories;
        private static HashSet<long> _supportedStructuralCuttingCategories;
        private static HashSet<long> _supportedFittingsCuttingCategories;
        private static List<BuiltInCategory> _supportedMepOpeningCategories;

        public static HashSet<long> SupportedHostCategories
        {
            get
            {
                if (_supportedHostCategories == null)
                {
                    _supportedHostCategories = new HashSet<long>
                    {
                        (long)BuiltInCategory.OST_Walls,
                        (long)BuiltInCategory.OST_Floors,
                        (long)BuiltInCategory.OST_StructuralFoundation,
                        (long) BuiltInCategory.OST_Ceilings,
                        (long) BuiltInCategory.OST_Roofs
                    };

                    // The structural host set is merged in on the first build, so framing and
                    // columns also count as hosts.
                    SupportedStructuralHostCategories.ForEachExt(cat => _supportedHostCategories.Add(cat));
                }

                return _supportedHostCategories;
            }
        }

        public static HashSet<BuiltInCategory> SupportedSupplementaryHostCategories
        {
            get
            {
                if (_supportedSupplementaryHostCategories == null)
                {
                    // These values are kept as BuiltInCategory rather than long ids and are
                    // matched against GetBuiltInCategory in IsSupportedHostElementCo.
                    _supportedSupplementaryHostCategories = new HashSet<BuiltInCategory>
                    {
                        (BuiltInCategory)(-2003500),
                        (BuiltInCategory)(-20034100)
                    };
                }

                return _supportedSupplementaryHostCategories;
            }
        }

        public static HashSet<long> SupportedStructuralHostCategories
        {
            get
            {
                if (_supportedStructuralHostCategories == null)
                {
                    _supportedStructuralHostCategories = new HashSet<long>
                    {
                        (long)BuiltInCategory.OST_StructuralFraming,
                        (long)BuiltInCategory.OST_StructuralColumns
                    };
                }

                return _supportedStructuralHostCategories;
            }
        }

        public static HashSet<long> SupportedCuttingCategories
        {
            get
            {
                if (_supportedCuttingCategories == null)
                {
                    // The combined set is seeded from the MEP curve categories, and the other
                    // groups are added one by one.
                    _supportedCuttingCategories =
                        SupportedMepCurvesCuttingCategories.ToHashSet();
                    
                    SupportedFittingsCuttingCategories.ForEachExt(cat => 
                        _supportedCuttingCategories.Add(cat));
                    
                    SupportedMepFabricationCurvesCuttingCategories.ForEachExt(cat =>
                        _supportedCuttingCategories.Add(cat));

                    SupportedAccessoriesCuttingCategories.ForEachExt(
                        cat => _supportedCuttingCategories.Add(cat));

                    // Structural categories are added only if IsPro is true at first access. The
                    // structural set can itself be empty when IsFree was set when it was built.
                    if (GlobalParametersOpenings.IsPro)
                    {
                        SupportedStructuralCuttingCategories.ForEachExt(cat =>
                            _supportedCuttingCategories.Add(cat));
                    }
                }

                return _supportedCuttingCategories;
            }
        }

        /// <summary>
        /// The four plain MEP curve categories that IsMepCurveCo accepts.
        /// </summary>
        public static HashSet<long> SupportedMepCurvesCuttingCategories
        {
            get
            {
                if (_supportedMepCurvesCuttingCategories == null)
                {
                    _supportedMepCurvesCuttingCategories = new HashSet<long>
                    {
                        (long)BuiltInCategory.OST_CableTray,
                        (long)BuiltInCategory.OST_PipeCurves,
                        (long)BuiltInCategory.OST_DuctCurves,
                        (long)BuiltInCategory.OST_Conduit,
                    };
                }

                return _supportedMepCurvesCuttingCategories;
            }
        }

        /// <summary>
        /// A single set shared by the pipework, containment and ductwork checks. The category test
        /// alone therefore cannot tell the three apart.
        /// </summary>
        public static HashSet<long> SupportedMepFabricationCurvesCuttingCategories
        {
            get
            {
                if (_supportedMepFabricationCurvesCuttingCategories == null)
                {
                    _supportedMepFabricationCurvesCuttingCategories = new HashSet<long>
                    {
                        (long)BuiltInCategory.OST_FabricationPipework,
                        (long)BuiltInCategory.OST_FabricationContainment,
                        (long)BuiltInCategory.OST_FabricationDuctwork,
                    };
                }

                return _supportedMepFabricationCurvesCuttingCategories;
            }
        }

        public static HashSet<long> SupportedAccessoriesCuttingCategories
        {
            get
            {
                if (_supportedAccessoriesCuttingCategories == null)
                {
                    _supportedAccessoriesCuttingCategories = new HashSet<long>
                    {
                        (long)BuiltInCategory.OST_PipeAccessory,
                        (long)BuiltInCategory.OST_DuctAccessory
                    };
                }

                return _supportedAccessoriesCuttingCategories;
            }
        }

        public static HashSet<long> SupportedStructuralCuttingCategories
        {
            get
            {
                if (_supportedStructuralCuttingCategories == null)
                {
                    // IsFree is read once. If this set is built while IsFree is true, it stays
                    // empty for as long as the static field lives, including inside
                    // SupportedCuttingCategories.
                    _supportedStructuralCuttingCategories = GlobalParametersOpenings.IsFree ?
                        new HashSet<long>() 
                        :
                        new HashSet<long>()
                        {
                            (long) BuiltInCategory.OST_StructuralFraming,
                            (long) BuiltInCategory.OST_StructuralColumns,
                            (long) BuiltInCategory.OST_Columns
                        };
                }

                return _supportedStructuralCuttingCategories;
            }
        }

        /// <summary>
        /// These fitting categories feed SupportedCuttingCategories only. IsFittingCo asks
        /// GlobalParametersOpenings.IsFittingCuttingElement instead.
        /// </summary>
        public static HashSet<long> SupportedFittingsCuttingCategories
        {
            get
            {
                if (_supportedFittingsCuttingCategories == null)
                {
                    _supportedFittingsCuttingCategories = new HashSet<long>
                    {
                        (long)BuiltInCategory.OST_PipeFitting,
                        (long)BuiltInCategory.OST_DuctFitting,
                        (long)BuiltInCategory.OST_CableTrayFitting,
                        (long)BuiltInCategory.OST_ConduitFitting
                    };
                }

                return _supportedFittingsCuttingCategories;
            }
        }


        public static List<BuiltInCategory> SupportedMepOpeningCategories
        {
            get
            {
                if (_supportedMepOpeningCategories == null)
                {
                    // Openings are looked for in Generic Model, plus one more category given as a
                    // raw number that is added only when IsPro is set at first access.
                    _supportedMepOpeningCategories = new List<BuiltInCategory>
                        { BuiltInCategory.OST_GenericModel };

                    if (GlobalParametersOpenings.IsPro)
                    {
                        _supportedMepOpeningCategories.Add((BuiltInCategory)(-2009030));
                    }
                }

                return _supportedMepOpeningCategories;
            }
        }

        /// <summary>
        /// True for a non-null element that passes the MEP curve check or the fitting check. An
        /// exception is logged together with the element and yields false.
        /// </summary>
        public static bool IsMepElementCo(this Element e)
        {
            try
            {
                if (e != null)
                    return e.IsMepCurveCo() || e.IsFittingCo();
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        public static bool IsFittingCo(this Element e)
        {
            try
            {
                // A fitting needs connectors as an MEP instance and a category accepted by
                // GlobalParametersOpenings, not by the local fittings set.
                return e.IsMepInstanceWithConnectors() &&
                       GlobalParametersOpenings.IsFittingCuttingElement(e.GetCategoryId());
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }
        
        /// <summary>
        /// No try block is needed here, because each called check catches and logs its own
        /// exceptions.
        /// </summary>
        public static bool IsFabricationPartOrMepCurveCo(this Element e)
        {
            return e.IsMepCurveCo() || e.IsFabricationPartCo();
        }

        public static bool IsMepCurveCo(this Element e)
        {
            try
            {
                if (e == null)
                    return false;

                // Both the connector check and membership in the four MEP curve categories must
                // pass. Any walks the set and compares each id for equality.
                return e.IsMepCurveWithConnectors() &&
                       SupportedMepCurvesCuttingCategories.Any(c => c == e.GetCategoryId());
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        public static bool IsFabricationPartCo(this Element e)
        {
            // Succeeds if any one of the three fabrication checks passes. Because they share one
            // category set, their connector checks decide which kind the element is.
            return e.IsFabricationPipeworkCo() || e.IsFabricationContainmentCo() || e.IsFabricationDuctworkCo();
        }

        public static bool IsFabricationPipeworkCo(this Element e)
        {
            try
            {
                if (e == null)
                    return false;

                return e.IsFabricationPipeworkWithConnectors() &&
                       SupportedMepFabricationCurvesCuttingCategories.Any(c => c == e.GetCategoryId());
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        public static bool IsFabricationDuctworkCo(this Element e)
        {
            try
            {
                if (e == null)
                    return false;

                return e.IsFabricationDuctworkWithConnectors() &&
                       SupportedMepFabricationCurvesCuttingCategories.Any(c => c == e.GetCategoryId());
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        public static bool IsFabricationContainmentCo(this Element e)
        {
            try
            {
                if (e == null)
                    return false;

                return e.IsFabricationContainmentWithConnectors() &&
                       SupportedMepFabricationCurvesCuttingCategories.Any(c => c == e.GetCategoryId());
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        public static bool IsFramingElementCo(this Element e)
        {
            try
            {
                // Only family instances can qualify. The category must pass
                // IsValidCuttingStructuralFramingElement, and the instance must have a non-null
                // ExtensionUtility or a swept profile.
                if (e is FamilyInstance fi)
                {
                    return GlobalParametersOpenings.IsValidCuttingStructuralFramingElement(e.GetCategoryId()) &&
                           (fi.ExtensionUtility != null || fi.HasSweptProfile());
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        public static bool IsSupportedCuttingElementCo(this Element e)
        {
            try
            {
                // A category membership test only, with no connector or geometry check.
                return SupportedCuttingCategories.Any(c => c == e.GetCategoryId());
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        public static bool IsSupportedStructuralHostElementCo(this Element e)
        {
            try
            {
                return SupportedStructuralHostCategories.Any(c => c == e.GetCategoryId());
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        public static bool IsSupportedHostElementCo(this Element e)
        {
            try
            {
                // An element is a host if its category id is in the host set or its built-in
                // category is one of the supplementary values.
                return SupportedHostCategories.Any(c => c == e.GetCategoryId()) ||
                       SupportedSupplementaryHostCategories.Any(c => c == e.GetBuiltInCategory());
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        public static bool IsSupportedCuttingElementPossibleIfcImport(this Element e)
        {
            try
            {
                // Selects elements in a supported cutting category that fail every specific
                // recognizer, meaning they lack the connectors or shape that the fitting, curve,
                // framing, fabrication and accessory checks need.
                return e.IsSupportedCuttingElementCo() && !e.IsFittingCo() && !e.IsMepCurveCo()
                       && !e.IsFramingElementCo() && !e.IsFabricationPartCo() && !e.IsMepAccessoryCo();
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        /// <summary>
        /// This and the next three helpers compare the category id directly, without connector
        /// checks, and return false for null.
        /// </summary>
        public static bool IsPipeOrPipeFitting(this Element e)
        {
            if (e == null)
                return false;

            long id = e.GetCategoryId();
            return id == (long)BuiltInCategory.OST_PipeCurves
                   || id == (long)BuiltInCategory.OST_PipeFitting;
        }

        public static bool IsDuctOrDuctFitting(this Element e)
        {
            if (e == null)
                return false;

            long id = e.GetCategoryId();
            return id == (long)BuiltInCategory.OST_DuctCurves
                   || id == (long)BuiltInCategory.OST_DuctFitting;
        }

        public static bool IsCableTrayOrCableTrayFitting(this Element e)
        {
            if (e == null)
                return false;

            long id = e.GetCategoryId();
            return id == (long)BuiltInCategory.OST_CableTray
                   || id == (long)BuiltInCategory.OST_CableTrayFitting;
        }

        public static bool IsConduitOrConduitFitting(this Element e)
        {
            if (e == null)
                return false;

            long id = e.GetCategoryId();
            return id == (long)BuiltInCategory.OST_Conduit
                   || id == (long)BuiltInCategory.OST_ConduitFitting;
        }

        public static bool IsDirectShapeOrStructuralFraming(this Element e)
        {
            if (e == null)
                return false;

            long id = e.GetCategoryId();
            // Both conditions must hold. A DirectShape outside the structural framing category
            // returns false, as does a framing element that is neither FamilyInstance nor
            // DirectShape.
            return id == (long)BuiltInCategory.OST_StructuralFraming &&
                   (e is FamilyInstance || e is DirectShape);
        }

        public static bool IsMepAccessoryCo(this Element e)
        {
            // No try block here, because the pipework and ductwork checks catch their own
            // exceptions.
            return e.IsPipeworkAccessoryCo() || e.IsDuctworkAccessoryCo();
        }

        public static bool IsPipeworkAccessoryCo(this Element e)
        {
            try
            {
                if (e == null)
                    return false;

                // Both accessory checks accept either accessory category, so the connector check
                // decides between pipework and ductwork.
                return e.IsPipeworkAccessoryWithConnectors() &&
                       SupportedAccessoriesCuttingCategories.Any(c => c == e.GetCategoryId());
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        public static bool IsDuctworkAccessoryCo(this Element e)
        {
            try
            {
                if (e == null)
                    return false;

                return e.IsDuctworkAccessoryWithConnectors() &&
                       SupportedAccessoriesCuttingCategories.Any(c => c == e.GetCategoryId());
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex, e);
            }

            return false;
        }

        public static bool SizeIsDefinedByConnector(this Element e)
        {
            // True only for elements recognized as fabrication parts or MEP accessories. Plain MEP
            // curves, fittings and framing return false.
            return e.IsFabricationPartCo() || e.IsMepAccessoryCo();
        }
    }
}
