/*
 * Holds the cut-opening module's shared settings as static members: parameter and grid column
 * names, localized captions, settings file and form names, and sets of Revit category ids. These
 * sets decide which elements may cut, which hosts may be cut and which elements count as openings.
 * Several sets and MepOpeningCategories are built on first read and then cached, and what they
 * contain depends on AppVersion at that moment, so AppVersion must be final before any of them is
 * first read. The predicate helpers look an id up in one of these sets and turn a missing element
 * or category, or any exception, into false. The remaining methods build a fresh list on every
 * call, for grid columns, grouping, default parameters and command order, or map MEP elements to
 * ElementCategory and OpeningShape values.
 */
using FenteTia.BimTreeCore;
using FenteTia.Common;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions.Common.Controls;
using FenteTia.Revit.Extentions.Common.Enums;
using FenteTia.Revit.Extentions.MEP.Common;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using FenteTia.MepUtils;
using FenteTia.Wpf.Controls;
using FenteTia.Wpf.Styles;
using System;
using System.Collections.Generic;
using System.Linq;
using ElementCategory = FenteTia.CutOpening.Domain.Enums.ElementCategory;

namespace FenteTia.CutOpening.Structural
{
    /// <summary>
    /// Global parameters used by the cut_opening module
    /// </summary>
    public static class GlobalParametersOpenings
    {
        /// <summary>
        /// Represents the application version level (Free or Pro) used across the entire project.
        /// This variable is set only once during application initialization,
        /// ensuring that its value remains unchanged throughout the project's lifetime.
        /// Helps differentiate application behavior across the Free and Pro app's feature sets.
        /// </summary>
        public static AppVersionLevel AppVersion = AppVersionLevel.Free;

        /// <summary>
        /// Indicates whether the application is a CutLt version of the product.
        /// </summary>
        public static bool AppCutLt = false;

        /// <summary>
        /// IsPro and IsFree are re-evaluated from AppVersion on every read. The lazily cached sets
        /// below read IsPro only once, while they are being built, so a later change to AppVersion
        /// shows up here but not in those caches.
        /// </summary>
        public static bool IsPro => AppVersion == AppVersionLevel.Pro;
        /// <summary>
        /// Both properties compare against a single enum member, so exactly one of them is true
        /// only while AppVersion holds Free or Pro.
        /// </summary>
        public static bool IsFree => AppVersion == AppVersionLevel.Free;

        /// <summary>
        /// The file keeps shared parameters which are used during exporting and importing xml file
        /// </summary>
        public static string FileT4RCutOpeningSharedParameters = "T4R_Cut_Opening_SharedParameters.txt";

        // Custom parameters  
        public static string ParameterNameCutOffset = "Cut Offset;Schnittversatz;Odsunięcie Wycięcia;Зазор;컷 옵셋\t";//internal parameter holding open-cut offset
        /// <summary>
        /// Custom parameter names for openings; most are single names, and many are gathered by
        /// GetReservedDimensionsNames into one list.
        /// </summary>
        public static string ParameterNameDepthOffset = "Depth Offset";
        /// <summary>
        /// Host, the four system names and Service Type are all included in the reserved-name list.
        /// </summary>
        public static string ParameterNameHost = "Host";//host name
        public static string ParameterNameSystemClassification = "System Classification";
        public static string ParameterNameSystemType = "System Type";
        public static string ParameterNameSystemName = "System Name";
        public static string ParameterNameServiceType = "Service Type";
        /// <summary>
        /// The four side offsets and the radius offset are separate parameters; the reserved-name
        /// list takes only the top and bottom ones.
        /// </summary>
        public static string ParameterNameAdditionalTopCutOffset = "Additional Top Cut Offset";
        public static string ParameterNameAdditionalBottomCutOffset = "Additional Bottom Cut Offset";
        public static string ParameterNameAdditionalLeftCutOffset = "Additional Left Cut Offset";
        public static string ParameterNameAdditionalRightCutOffset = "Additional Right Cut Offset";
        public static string ParameterNameAdditionalRadiusCutOffset = "Additional Radius Cut Offset";
        public static string ParameterNameFaceOffset = "Face Offset";
        /// <summary>
        /// Diameter, width and height computed names enter the reserved list directly, while
        /// Depth_Computed is added through a split on ';', which yields just itself because the
        /// name has no separator.
        /// </summary>
        public static string ParameterNameDiameterComputed = "Diameter_Computed";
        public static string ParameterNameWidthComputed = "Width_Computed";
        public static string ParameterNameHeightComputed = "Height_Computed";
        public static string ParameterNameDepthComputed = "Depth_Computed";
        public static string ParameterNameFireRating = "Fire Rating";
        public static string ParameterNameHostCategory = "Host Category";

        /// <summary>
        /// The insertion date, configuration and author names all belong to the reserved-name list.
        /// </summary>
        public static string ParameterNameDateCreated = "Insertion Date";

        public static string ParameterNameConfigurationName = "Insertion Configuration";

        public static string ParameterNameInsertedBy = "Inserted By";

        /// <summary>
        /// Mark, shape, elevation and level are reserved; the bottom and top elevation names are
        /// not part of that list.
        /// </summary>
        public static string ParameterNameOpeningMark = "Opening Mark";
        public static string ParameterNameOpeningShape = "Opening Shape";
        public static string ParameterNameOpeningElevationBottom = "Opening Bottom Elevation";
        public static string ParameterNameOpeningElevation = "Opening Elevation";
        public static string ParameterNameOpeningElevationTop = "Opening Top Elevation";
        public static string ParameterNameOpeningLevel = "Opening Level";

        /// <summary>
        /// Approval and decline parameter names; the reserved list takes its approval names from
        /// ExportedOpeningApproval.ApprovalParameterNames rather than from these fields.
        /// </summary>
        public static string ParameterNameApproved = "Approved";
        public static string ParameterNameApprovedBy = "Approved by";
        public static string ParameterNameApprovalComment = "Approval Comment";
        public static string ParameterNameApprovalCommentVisible = "Approval Comment_Visible";
        public static string ParameterNameCommentsVisible = "Comments Visible";
        public static string ParameterNameDeclined = "Declined";
        public static string ParameterNameDeclinedBy = "Declined by";
        public static string ParameterNameDeclineReason = "Decline Reason";
        public static string ParameterNameDeclineReasonVisible = "Decline Reason_Visible";
        /// <summary>
        /// Slope and Rotate are the first two entries of the reserved-name list.
        /// </summary>
        public static string ParameterNameSlope = "Slope";
        public static string ParameterNameRotate = "Rotate";

        #region Columns NANE for Html Openings Items
        /// <summary>
        /// These column ids are const, so their text is compiled into every caller that reads them,
        /// and changing a value requires rebuilding those callers. The column lists further down
        /// are assembled from these ids.
        /// </summary>
        public const string ColumnNameMemberDescription = "globalCaptionMemberDescription";
        public const string ColumnNameCutOffset = "globalCaptionCutOffset";
        public const string ColumnNameDepthOffset = "globalCaptionDepthOffset";
        public const string ColumnNameAdditionalTopCutOffset = "globalCaptionAdditionalTopCutOffset";
        public const string ColumnNameAdditionalBottomCutOffset = "globalCaptionAdditionalBottomCutOffset";
        public const string ColumnNameAdditionalLeftCutOffset = "globalCaptionAdditionalLeftCutOffset";
        public const string ColumnNameAdditionalRightCutOffset = "globalCaptionAdditionalRightCutOffset";
        public const string ColumnNameAdditionalRadiusCutOffset = "globalCaptionAdditionalRadiusCutOffset";        
        public const string ColumnNameOpeningDimensionsType = "globalCaptionOpeningDimensionsType";
        public const string ColumnNameOpeningDiameter = "globalCaptionDiameterConstant";
        public const string ColumnNameOpeningWidth = "globalCaptionOpeningWidth";
        public const string ColumnNameOpeningHeight = "globalCaptionOpeningHeight";
        public const string ColumnNameMarking = "globalCaptionMarking";
        public const string ColumnNameElevationCalculationSystem = "globalElevationCalculationType";
        public const string ColumnNameElevationCalculationPosition = "globalElevationCalculationPosition";
        /// <summary>
        /// Unlike the const ids around it, this id and ColumnNamePairGuid are ordinary static
        /// fields, so they are read at run time and can be reassigned.
        /// </summary>
        public static string ColumnNameDamperInfoWithChanges = "DamperInfoWithChanges";
        /// <summary>
        /// The calculated elevation and opening level columns are added only by
        /// AdditionalModelOpeningColumns, and both also appear in ReadOnlyModelOpeningColumns.
        /// </summary>
        public const string ColumnNameCalculatedElevation = "globalCalculatedElevation";
        public const string ColumnNameOpeningShape = "globalCaptionOpeningShape";
        public const string ColumnNameOpeningLevel = "globalCaptionOpeningLevel";
        public static string ColumnNamePairGuid = "columnPairGuid";
        #endregion

        /// <summary>
        /// These tree view captions are looked up through CutOpeningMui once, when the class is
        /// first initialised, and then keep the text returned at that time.
        /// </summary>
        public static string TreeViewElementOpening = CutOpeningMui.GetString("treeViewElementOpening");
        public static string TreeViewElementNewOpening = CutOpeningMui.GetString("treeViewElementNewOpening");
        public static string TreeViewElementNewWindowOpening = CutOpeningMui.GetString("treeViewElementNewWindowOpening");
        public static string TreeViewElementDamper = CutOpeningMui.GetString("treeViewElementDamper");
        public static string TreeViewElementNewDamper = CutOpeningMui.GetString("treeViewElementNewDamper");

        /// <summary>
        /// Maps each handled exclusion reason to its localized message through CutOpeningMui.
        /// Fifteen reasons have a case; any other ExcludeReason value falls to the default and
        /// yields an empty string, so callers must allow for empty text.
        /// </summary>
        public static string GetExcludeReasonMessage(ExcludeReason excludeReason)
        {
            switch (excludeReason)
            {
                case ExcludeReason.IntersectingCylindrical:
                    return CutOpeningMui.GetString("messageIntersectingCylindrical");
                case ExcludeReason.IntersectionNotFoundForLocationLine:
                    return CutOpeningMui.GetString("messageIntersectionNotFoundForLocationLine");
                case ExcludeReason.NotSupportedHost:
                    return CutOpeningMui.GetString("messageNotSupportedHost");
                case ExcludeReason.ParallelToLocationLine:
                    return CutOpeningMui.GetString("messageParallelToLocationLine");
                case ExcludeReason.HostIsFaceWall:
                    return CutOpeningMui.GetString("messageHostIsFaceWall");
                case ExcludeReason.IntersectingRuledFace:
                    return CutOpeningMui.GetString("messageIntersectingIntersectingRuledFace");
                case ExcludeReason.IntersectingHorizontalHostNotVertical:
                    return CutOpeningMui.GetString("messageIntersectingHorizontalHostNotVertical");
                case ExcludeReason.OpeningIsToSmall:
                    return CutOpeningMui.GetString("messageOpeingIsToSmallByConfiguration");
                case ExcludeReason.NotSupportedCuttingElement:
                    return CutOpeningMui.GetString("messageNotSupportedCuttingElement");
                case ExcludeReason.CutElementOffsetConfigNotFound:
                    return CutOpeningMui.GetString("messageCutElementOffsetConfigNotFound");
                case ExcludeReason.DoesNotMeetInterferenceRequirements:
                    return CutOpeningMui.GetString("messageDoesNotMeetInterferenceRequirements");
                case ExcludeReason.OffsetInterferenceJoinOpeningsSettingsNotFound:
                    return CutOpeningMui.GetString("messageOffsetInterferenceJoinOpeningsSettingsNotFound");
                case ExcludeReason.NoInterferenceSettings:
                    return CutOpeningMui.GetString("messageNoInterferenceSettings");
                case ExcludeReason.CuttingElementNotFound:                
                    return CutOpeningMui.GetString("messageElementNotFound");
                // Only the localized text is returned; if the text holds a placeholder, filling it
                // is left to the caller.
                case ExcludeReason.UnexpectedErrorOccured:
                    return CutOpeningMui.GetString("messageUnexpectedErrorWithErrorMessage");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Name of the modeless reader form.
        /// </summary>
        public static string FormNameReadElementsModless = "FormHtmlReader";

        /// <summary>
        /// Ids of the framing, structural column and column categories that make an element count
        /// as a cutting structural element. In Pro they are also copied into
        /// PredefinedCategoriesCutting on its first read, so later edits to this public set reach
        /// only IsValidCuttingStructuralFramingElement.
        /// </summary>
        public static HashSet<long> PredefinedStructuralFramingCategoriesCutting = new HashSet<long>
        {
            -2001320,        //Category:    Structural Framing
            -2001330,        //Category:    Structural Columns
            -2000100         //Category:    Columns
        };

        /// <summary>
        /// Scans the three ids for an exact match; any id not listed, such as -1 for an element
        /// without a category, returns false.
        /// </summary>
        public static bool IsValidCuttingStructuralFramingElement(long catId)
        {
            return PredefinedStructuralFramingCategoriesCutting.Any(id => id == catId);
        }

        /// <summary>
        /// Backing cache for PredefinedCuttingMepCurves; it stays null until the property is first
        /// read.
        /// </summary>
        static HashSet<long> _predefinedCuttingMepCurves = null;

        /// <summary>
        /// Only this categories are cutting, other not supported.
        /// </summary>
        ///        
        public static HashSet<long> PredefinedCuttingMepCurves
        {
            get
            {
                // Built on first read and reused from then on, so every caller gets, and can
                // change, the same set instance.
                if (_predefinedCuttingMepCurves == null)
                {
                    _predefinedCuttingMepCurves = new HashSet<long>
                    {
                        -2008130,        //Category:    Cable Tray; "{FBF867C5-878F-4EAE-8D5E-18F2DF739A77}" or  CategoryId: -2008130
                        -2008000,        //Category:    Ducts; "{8E13FC57-D14F-464B-94CE-232100C58FB9}" or  CategoryId: -2008000
                        -2008044,        //Category:    Pipe Curves; "{062E890C-C1D5-4F93-AC72-A3FC125D4F32}" or  CategoryId: -2008044
                        -2008132         //Category:    Conduit; "{DB8F09B3-50CB-4121-9828-976EC831434D}" or  CategoryId: -2008132
                    };
                }

                return _predefinedCuttingMepCurves;
            }
        }

        /// <summary>
        /// True only for the four MEP curve category ids (cable tray, ducts, pipes, conduit); the
        /// try/catch turns any failure during the lookup into false.
        /// </summary>
        public static bool IsCuttingMepCurve(long catId)
        {
            #region TRY-CATCH
            try
            {
                return PredefinedCuttingMepCurves.Any(c => c == catId);
            }
            catch (Exception)
            {
            }
            #endregion
            return false;
        }

        /// <summary>
        /// Backing cache for PredefinedCategoriesCutting; it is filled on first read only.
        /// </summary>
        static HashSet<long> _predefinedCategoriesCutting = null;

        /// <summary>
        /// List of all categoreis which can be cutted
        /// </summary>
        public static HashSet<long> PredefinedCategoriesCutting
        {
            get
            {
                // Filled once on first read. Free gets the four MEP curve ids; Pro also gets the
                // three framing and column ids and the four fitting ids, giving eleven distinct
                // ids. IsPro is checked only at this moment.
                if (_predefinedCategoriesCutting == null)
                {
                    _predefinedCategoriesCutting = new HashSet<long>();

                    //Add basic cutting categories
                    foreach (long cat in PredefinedCuttingMepCurves)
                    {
                        _predefinedCategoriesCutting.Add(cat);
                    }

                    if (IsPro)
                    {
                        //Add Framing cutting categories
                        foreach (long cat in PredefinedStructuralFramingCategoriesCutting)
                        {
                            _predefinedCategoriesCutting.Add(cat);
                        }

                        //Add fittings categories
                        foreach (long cat in PredefinedFittingsCuttingCategories)
                        {
                            _predefinedCategoriesCutting.Add(cat);
                        }

                        foreach (long cat in PredefinedFittingsCuttingCategories)
                        {
                            _predefinedCategoriesCutting.Add(cat);
                        }
                    }
                }

                return _predefinedCategoriesCutting;
            }
        }

        /// <summary>
        /// Backing cache for PredefinedCuttingCategoriesWithInsulations.
        /// </summary>
        static HashSet<long> _predefinedCuttingCategoriesWithInsulations = null;

        /// <summary>
        /// List of all categories which can cut with insulations
        /// </summary>
        public static HashSet<long> PredefinedCuttingCategoriesWithInsulations
        {
            get
            {
                // The first read creates seven ids: the four MEP curves, duct and pipe insulation,
                // and structural framing. Pro then adds the four fitting ids, giving eleven. As
                // with the other caches, the Pro check happens only here.
                if (_predefinedCuttingCategoriesWithInsulations == null)
                {
                    _predefinedCuttingCategoriesWithInsulations = new HashSet<long>
                    {
                        -2008130,//Category:    Cable Tray; "{FBF867C5-878F-4EAE-8D5E-18F2DF739A77}" or  CategoryId: -2008130
                        -2008000,//Category:    Ducts; "{8E13FC57-D14F-464B-94CE-232100C58FB9}" or  CategoryId: -2008000
                        -2008044,//Category:    Pipe Curves; "{062E890C-C1D5-4F93-AC72-A3FC125D4F32}" or  CategoryId: -2008044
                        -2008132,//Category:    Conduit; "{DB8F09B3-50CB-4121-9828-976EC831434D}" or  CategoryId: -2008132
                        -2008123,//Category:    Duct Insulations
                        -2008122,//Category:    Pipe Insulations
                        -2001320 //Category:    Structural Framing
                    };
                    if (IsPro)
                    {
                        foreach (long gg in PredefinedFittingsCuttingCategories)
                        {
                            _predefinedCuttingCategoriesWithInsulations.Add(gg);
                        }
                    }
                }
                return _predefinedCuttingCategoriesWithInsulations;
            }
        }

        /// <summary>
        /// Backing cache for PredefinedFittingsCuttingCategories.
        /// </summary>
        static HashSet<long> _predefinedFittingsCuttingCategories = null;

        /// <summary>
        /// List of fittings categories to cut
        /// </summary>
        public static HashSet<long> PredefinedFittingsCuttingCategories
        {
            get
            {
                // Built once and the same for every version. Both IsFittingCuttingElement
                // overloads read it, and so do the Pro branches of the two cached sets above; that
                // is why reading those sets also builds this one.
                if (_predefinedFittingsCuttingCategories == null)
                {
                    _predefinedFittingsCuttingCategories = new HashSet<long>
                    {
                        -2008049,        //Category: Pipe Fittings                		   
                        -2008010,        //Category: Duct Fittings                		   
                        -2008126,        //Category: Cable Tray Fittings             		   
                        -2008128         //Category: Conduit Fittings             		   
                    };
                }

                return _predefinedFittingsCuttingCategories;
            }
        }

        /// <summary>
        /// Reads the element's category id and passes it to the id overload. A null element, a null
        /// category or an exception during the lookup gives false.
        /// </summary>
        public static bool IsFittingCuttingElement(Element e)
        {
            #region TRY-CATCH
            try
            {
                if (e?.Category != null)
                    return IsFittingCuttingElement(e.Category.Id.IntOrLong());
            }
            catch (Exception)
            {
            }
            #endregion
            return false;
        }

        /// <summary>
        /// Exact match against the four fitting category ids (pipe, duct, cable tray and conduit
        /// fittings); any exception is turned into false.
        /// </summary>
        public static bool IsFittingCuttingElement(long catId)
        {
            #region TRY-CATCH
            try
            {
                return PredefinedFittingsCuttingCategories.Any(c => c == catId);
            }
            catch (Exception)
            {
            }
            #endregion
            return false;
        }

        /// <summary>
        /// The four MEP curve ids plus Duct Accessories. Unlike the lazy sets, this set and the
        /// damper sets are created when the class initialises and do not depend on AppVersion.
        /// </summary>
        public static HashSet<long> PredefinedCategoriesCuttingWithDuckAccesories = new HashSet<long>
        {
            -2008130,        //Category:    Cable Tray; "{FBF867C5-878F-4EAE-8D5E-18F2DF739A77}" or  CategoryId: -2008130
            -2008000,        //Category:    Ducts; "{8E13FC57-D14F-464B-94CE-232100C58FB9}" or  CategoryId: -2008000
            -2008044,        //Category:    Pipe Curves; "{062E890C-C1D5-4F93-AC72-A3FC125D4F32}" or  CategoryId: -2008044
            -2008132,        //Category:    Conduit; "{DB8F09B3-50CB-4121-9828-976EC831434D}" or  CategoryId: -2008132
            -2008016         //Category:    Duct Accessories; "{78C7F884-E907-4184-B0C2-EF463F06DC3A}" or  CategoryId: -2008016
        };

        /// <summary>
        /// Only ducts are listed as cutting elements when dampers are involved.
        /// </summary>
        public static HashSet<long> PredefinedCategoriesCuttingForDampers = new HashSet<long>
        {
            -2008000         //Category:    Ducts; "{8E13FC57-D14F-464B-94CE-232100C58FB9}" or  CategoryId: -2008000
        };

        /// <summary>
        /// Returns a new set on each call, so it follows IsPro at the time of the call. Floors,
        /// roofs, ceilings and walls are always included. When IsPro or exported is true, the two
        /// ids from PredefinedColumnCategoriesToCut and Structural Foundations are added. Example:
        /// Free with exported=false gives 4 ids, and Free with exported=true gives 7.
        /// </summary>
        public static HashSet<long> PredefinedHostCategoriesToCut(bool exported = false)
        {
            var categories = new HashSet<long>
            {      
                -2000032,//Category:    Floors
                -2000035,//Category:    Roofs
                -2000038,//Category:    Ceilings
                -2000011//Category:    Walls; "{6674A172-AC0A-4D56-95B5-AEFEC8ECB4FD}" or  CategoryId: -2000011                                          
            };
            // The exported flag gives Free callers the same seven host ids that Pro gets.
            if (IsPro || exported)
            {
                foreach (long elementCategory in PredefinedColumnCategoriesToCut())
                {
                    categories.Add(elementCategory);
                }
                categories.Add(-2001300);//Category:    Structural Foundations
            }
            return categories;
        }

        /// <summary>
        /// The same four base host ids as PredefinedHostCategoriesToCut, in the same order but as a
        /// List; this list never gains the Pro or exported additions.
        /// </summary>
        public static List<long> PredefinedHostCategoriesToCutList = new List<long>
        {
            -2000032,//Category:    Floors
            -2000035,//Category:    Roofs
            -2000038,//Category:    Ceilings
            -2000011 //Category:    Walls
        };

        /// <summary>
        /// Floors, roofs and ceilings form the horizontal subset of the base host categories; walls
        /// are left out.
        /// </summary>
        public static HashSet<long> PredefinedHorizontalHostCategotries = new HashSet<long>
        {
            -2000032,//Category:    Floors
            -2000035,//Category:    Roofs
            -2000038 //Category:    Ceilings
        };

        /// <summary>
        /// Each call returns a new two-id set (Structural Framing and Structural Columns), so a
        /// caller can add to it without affecting anyone else. Plain Columns is not included here,
        /// unlike PredefinedStructuralFramingCategoriesCutting.
        /// </summary>
        public static HashSet<long> PredefinedColumnCategoriesToCut()
        {
            return new HashSet<long>
            {
                -2001320,//Category:    Structural Framing
                -2001330,//Category:    Structural Columns
            };
        }

        /// <summary>
        /// Checks the element's category against a newly built column set. A null element or
        /// category, or any exception, gives false. Example: an element in Structural Columns
        /// returns true, and one in plain Columns returns false.
        /// </summary>
        public static bool IsHostStructuralFramingElement(Element e)
        {
            #region TRY-CATCH
            try
            {
                if (e?.Category != null)
                {
                    return PredefinedColumnCategoriesToCut().Any(c => c == e.Category.Id.IntOrLong());
                }
            }
            catch (Exception)
            {
            }
            #endregion
            return false;
        }

        /// <summary>
        /// The file keeps grouping data for Insert Modify Openings window, serialized from controls
        /// </summary>
        public static string FileSpParameterInsertModifyOpenings = "sp_InsertModifyOpenings.xml";

        /// <summary>
        /// The file keeps grouping data for Insert Modify Openings window, serialized from controls
        /// </summary>
        public static string FileGroupingInsertModifyOpenings = "grouping_InsertModifyOpenings.xml";

        /// <summary>
        /// The file keeps grouping data for Structural Openings window, serialized from controls
        /// </summary>
        public static string FileSpStructuralOpenings = "sp_StructuralOpenings.xml";

        /// <summary>
        /// The file keeps grouping data for Structural Openings window, serialized from controls
        /// </summary>
        public static string FileGroupingStructuralOpenings = "grouping_StructuralOpenings.xml";

        /// <summary>
        /// The file keeps grouping data for Dampers Configuration window, serialized from controls
        /// </summary>
        public static string FileSpParameterDampersConfiguration = "sp_DampersConfiguration.xml";

        /// <summary>
        /// The file keeps grouping data for Dampers Configuration window, serialized from controls
        /// </summary>
        public static string FileGroupingDampersConfiguration = "grouping_DampersConfiguration.xml";

        /// <summary>
        /// The file keeps grouping data for Formwork Dampers window, serialized from controls
        /// </summary>
        public static string FileSpParameterInsertModifyDampers = "sp_InsertModifyDampers.xml";

        /// <summary>
        /// The file keeps grouping data for Formwork Dampers window, serialized from controls
        /// </summary>
        public static string FileGroupingInsertModifyDampers = "grouping_InsertModifyDampers.xml";

        /// <summary>
        /// Form names for the four windows; each has a matching sp_ and grouping_ XML file name
        /// declared above.
        /// </summary>
        public static string FormNameInsertModifyOpenings = "FormInsertModifyOpenings";

        public static string FormNameInsertModifyStructuralOpenings = "FormInsertModifyStructuralOpenings";

        public static string FormNameDampersConfiguration = "FormDampersConfiguration";

        public static string FormNameInsertModifyDampers = "FormInsertModifyDampers";
        //Mapping Schmea for Cut Opening
        public static string MappingSchemaName = "CutOpeningMappingDataSchema";
        //Mapping Field name define in MappingSchemaName
        public static string MappingFieldName = "CutOpeningMappingDataField";
        /// <summary>
        /// Documentation text, persistence Guid and code id belong with MappingSchemaName and
        /// MappingFieldName. The Guid is parsed from its literal when the class initialises.
        /// </summary>
        public static string MappingDocumentation = "Schema for CutOpening element types mapping";
        public static Guid MappingPersistanceGuid = new Guid("A490E546-E9B4-4E22-98D1-7A069B7724C8");
        /// <summary>
        /// MappingCodeId holds a different GUID, kept as a plain string and never parsed.
        /// </summary>
        public static string MappingCodeId = "E2D22849-8F60-47E6-906F-A97E8921A74A";


        public static double AdditionToInsulationM = 10.0 / 304.8;
        public static double AdditionToInsulationI = 10.0 / 304.8;

        public static double AdditionToOffsetM = 100.0 / 304.8;
        public static double AdditionToOffsetI = 100.0 / 304.8;

        public static string CutOpeningXmlVersion = "1.0";
        public static bool ShowOpeninghostByDefault = true;

        /// <summary>
        /// The family names carry an M_ prefix that the matching symbol names below lack, so
        /// renaming one of a pair means updating the other as well.
        /// </summary>
        public static string RectangularFaceOpeningRfa = "M_Rectangular Face Opening";
        public static string RoundFaceOpeningRfa = "M_Round Face Opening";
        public static string RectangularFaceOpeningSymbolName = "Rectangular Face Opening";
        public static string RoundFaceOpeningSymbolName = "Round Face Opening";

        /// <summary>
        /// Command ids used by the command-order lists below. ParameterNameMarking holds the same
        /// text as ColumnNameMarking.
        /// </summary>
        public static string MenuItemJoinOpenings = "commandJoinOpenings";
        public static string ParameterNameMarking = "globalCaptionMarking";
        public static string MenuItemUnjoinOpenings = "commandUnjoinOpenings";
        public static string MenuItemInsertUpdate = "menuItemInsertUpdate";
        public static string MenuItemRecheckChanges = "menuItemRecheckChanges";

        /// <summary>
        /// List of all built in categories which are joined with the openings
        /// </summary>
        static List<BuiltInCategory> _mepOpeningCategories = null;

        /// <summary>
        /// List of all built in categories which are joined with the openings
        /// </summary>
        public static List<BuiltInCategory> MepOpeningCategories
        {
            get
            {
                // Created once on first read: Generic Model is always included, plus one more
                // built-in category id when IsPro is true at that moment. Because the list is
                // cached, IsMepOpening and IsAnyValidOpening keep that first result.
                if (_mepOpeningCategories == null)
                {
                    _mepOpeningCategories = new List<BuiltInCategory>
                    {
                        BuiltInCategory.OST_GenericModel
                    };

                    if (IsPro)
                    {
                        _mepOpeningCategories.Add((BuiltInCategory)(-2009030));
                    }
                }

                return _mepOpeningCategories;
            }
        }

        /// <summary>
        /// Check if category is mep opening
        /// </summary>
        public static bool IsMepOpening(long catId)
        {
            #region TRY-CATCH
            try
            {
                // Casts each cached BuiltInCategory to its long value and compares it with catId;
                // any failure yields false.
                return MepOpeningCategories.Any(c => (long)c == catId);
            }
            catch (Exception)
            {
            }
            #endregion
            return false;
        }

        /// <summary>
        /// Windows and doors count as structural openings; IsAnyValidOpening accepts them alongside
        /// MepOpeningCategories.
        /// </summary>
        public static HashSet<long> StructuralOpeningCategories = new HashSet<long>
        {
            -2000014,//Category: Windows
            -2000023 //Category: Doors
        };

        /// <summary>
        /// Duct Accessories is the only damper category; it is also the fifth id in
        /// PredefinedCategoriesCuttingWithDuckAccesories.
        /// </summary>
        public static HashSet<long> DamperCategories = new HashSet<long>
        {
            -2008016 //Category: Duct Accessories
        };

        /// <summary>
        /// Ten built-in parameters given by numeric id. ReadElementsPredefinedParameters lists the
        /// same ten values in the same order.
        /// </summary>
        public static List<BuiltInParameter> BuiltinForReadElements = new List<BuiltInParameter>
        {
            (BuiltInParameter)(-1001203),
            (BuiltInParameter)(-1114240),
            (BuiltInParameter)(-1140325),
            (BuiltInParameter)(-1140324),
            (BuiltInParameter)(-1140333),
            (BuiltInParameter)(-1001405),
            (BuiltInParameter)(-1002107),
            (BuiltInParameter)(-1150431),
            (BuiltInParameter)(-1150430),
            (BuiltInParameter)(-1012100)
        };

        /// <summary>
        /// This is a separate list instance, so changing one of the two lists leaves the other
        /// untouched.
        /// </summary>
        public static List<BuiltInParameter> ReadElementsPredefinedParameters = new List<BuiltInParameter>
        {
            (BuiltInParameter)(-1001203),
            (BuiltInParameter)(-1114240),
            (BuiltInParameter)(-1140325),
            (BuiltInParameter)(-1140324),
            (BuiltInParameter)(-1140333),
            (BuiltInParameter)(-1001405),
            (BuiltInParameter)(-1002107),
            (BuiltInParameter)(-1150431),
            (BuiltInParameter)(-1150430),
            (BuiltInParameter)(-1012100)
        };

        /// <summary>
        /// Check if element is any not cutting opening.
        /// </summary>
        public static bool IsAnyValidOpening(Element e)
        {
            #region TRY-CATCH
            try
            {
                // A null element or a missing category is passed on as id -1 instead of throwing,
                // and any exception yields false.
                return IsAnyValidOpening(e?.Category?.Id?.IntOrLong() ?? -1);
            }
            catch (Exception)
            {
            }
            #endregion
            return false;
        }

        /// <summary>
        /// Check if category is any not cutting opening.
        /// </summary>
        public static bool IsAnyValidOpening(long catId)
        {
            #region TRY-CATCH
            try
            {
                // True when catId is in the cached MEP opening list or in the windows and doors
                // set.
                return MepOpeningCategories.Any(c => (long)c == catId) || StructuralOpeningCategories.Any(c => c == catId);
            }
            catch (Exception)
            {
            }
            #endregion
            return false;
        }

        /// <summary>
        /// Gets the orders of the MainElement commands
        /// </summary>
        public static List<string> GetMainElementCommandsOrderWithElementViewControl()
        {
            // Takes the shared command order, or an empty list when null comes back, and inserts
            // the six opening commands at the front. The result therefore starts with agree, undo,
            // separator, join, unjoin, separator, followed by the shared commands.
            List<string> mainCommands = GlobalConstants.GetMainElementCommandsOrderWithElementViewControl() ?? new List<string>();
            mainCommands.InsertRange(0, GetInsertModifyOpeningCommandOrder());
            return mainCommands;
        }

        public static List<string> GetMainElementCommandsOrderForStructuralOpeningsWithElementViewControl()
        {
            // Same pattern with the seven structural commands first: insert/update, separator,
            // recheck, separator, join, unjoin, separator.
            List<string> mainCommands = GlobalConstants.GetMainElementCommandsOrderWithElementViewControl() ?? new List<string>();
            mainCommands.InsertRange(0, GetInsertModifyStructuralOpeningCommandOrder());
            return mainCommands;
        }

        /// <summary>
        /// Gets Insert/modify command order
        /// </summary>
        public static List<string> GetInsertModifyStructuralOpeningCommandOrder()
        {
            // Separators split this list into insert/update, recheck and join/unjoin groups; the
            // final separator divides the block from the shared commands appended after it.
            return new List<string>
            {
                MenuItemInsertUpdate,
                GlobalConstants.menuItem_Separator,                
                MenuItemRecheckChanges,                
                GlobalConstants.menuItem_Separator,
                MenuItemJoinOpenings,
                MenuItemUnjoinOpenings,
                GlobalConstants.menuItem_Separator
            };
        }

        /// <summary>
        /// Gets Insert/modify command order
        /// </summary>
        public static List<string> GetInsertModifyOpeningCommandOrder()
        {
            // Agree and undo come first here, then the join/unjoin pair; the final separator again
            // divides the block from the shared commands.
            return new List<string>
            {
                GlobalConstants.menuItemAgreeWithChanges4TreeView,
                GlobalConstants.menuItemUndoChanges4TreeView,
                GlobalConstants.menuItem_Separator,                
                MenuItemJoinOpenings,
                MenuItemUnjoinOpenings,
                GlobalConstants.menuItem_Separator
            };
        }    

        /// <summary>
        /// Checks if the angle fits the required limits.
        /// </summary>
        /// <param name="angle"></param>
        /// <returns>True if fit</returns>
        public static bool IsValidAngleBetweenIntersectingHostAndCuttingElement(double angle)
        {
            // Only angles strictly greater than π/4 (about 0.785 rad) fail: 0.785 passes and 0.80
            // fails. There is no lower bound, so every negative value passes; the check assumes a
            // non-negative angle in radians.
            bool doesAngleFit = true;

            if (angle > (Math.PI / 4.0))
            {
                doesAngleFit = false;
            }

            return doesAngleFit;
        }

        #region Columns order for Flat, Descripted, Insulated opening
        /// <summary>
        /// Prepares heder for Flat, Descripted, Insulated opening 
        /// </summary>
        /// <returns></returns>
        public static List<string> AdditionalHtmlOpeningColumns()
        {
            // Each branch returns a new list, which AdditionalModelOpeningColumns then extends.
            // Pro gives twelve columns; the depth offset, dimension type, diameter, width and
            // height columns appear only there. Free gives seven.
            if (IsPro)
            {
                return new List<string>
                {
                    GlobalParametersOpenings.ColumnNameCutOffset,
                    GlobalParametersOpenings.ColumnNameDepthOffset,
                    GlobalParametersOpenings.ColumnNameOpeningShape,
                    GlobalParametersOpenings.ColumnNameAdditionalTopCutOffset,
                    GlobalParametersOpenings.ColumnNameAdditionalBottomCutOffset,
                    GlobalParametersOpenings.ColumnNameMarking,
                    GlobalParametersOpenings.ColumnNameElevationCalculationSystem,
                    GlobalParametersOpenings.ColumnNameElevationCalculationPosition,
                    GlobalParametersOpenings.ColumnNameOpeningDimensionsType,
                    GlobalParametersOpenings.ColumnNameOpeningDiameter,
                    GlobalParametersOpenings.ColumnNameOpeningWidth,
                    GlobalParametersOpenings.ColumnNameOpeningHeight
                };

            }
            else
            {
                return new List<string>
                {
                    GlobalParametersOpenings.ColumnNameCutOffset,
                    GlobalParametersOpenings.ColumnNameOpeningShape,
                    GlobalParametersOpenings.ColumnNameAdditionalTopCutOffset,
                    GlobalParametersOpenings.ColumnNameAdditionalBottomCutOffset,
                    GlobalParametersOpenings.ColumnNameMarking,
                    GlobalParametersOpenings.ColumnNameElevationCalculationSystem,
                    GlobalParametersOpenings.ColumnNameElevationCalculationPosition
                };
            }
        }

        /// <summary>
        /// Shows header for Flat, Descripted, Insulated openings calculated by offset
        /// </summary>
        /// <returns></returns>
        public static List<string> AdditionalHtmlOpeningColumnsByOffset()
        {
            // Same as AdditionalHtmlOpeningColumns but without diameter, width and height: nine
            // columns in Pro and seven in Free.
            if (IsPro)
            {
                return new List<string>
                {
                    GlobalParametersOpenings.ColumnNameCutOffset,
                    GlobalParametersOpenings.ColumnNameDepthOffset,
                    GlobalParametersOpenings.ColumnNameOpeningShape,
                    GlobalParametersOpenings.ColumnNameAdditionalTopCutOffset,
                    GlobalParametersOpenings.ColumnNameAdditionalBottomCutOffset,
                    GlobalParametersOpenings.ColumnNameMarking,
                    GlobalParametersOpenings.ColumnNameElevationCalculationSystem,
                    GlobalParametersOpenings.ColumnNameElevationCalculationPosition,
                    GlobalParametersOpenings.ColumnNameOpeningDimensionsType
                };

            }
            else
            {
                return new List<string>
                {
                    GlobalParametersOpenings.ColumnNameCutOffset,
                    GlobalParametersOpenings.ColumnNameOpeningShape,
                    GlobalParametersOpenings.ColumnNameAdditionalTopCutOffset,
                    GlobalParametersOpenings.ColumnNameAdditionalBottomCutOffset,
                    GlobalParametersOpenings.ColumnNameMarking,
                    GlobalParametersOpenings.ColumnNameElevationCalculationSystem,
                    GlobalParametersOpenings.ColumnNameElevationCalculationPosition
                };
            }
        }

        /// <summary>
        /// For openings with a defined size, the cut offset and top and bottom offset columns are
        /// left out: nine columns in Pro and five in Free.
        /// </summary>
        public static List<string> AdditionalHtmlOpeningColumnsDefinedSize()
        {
            if (IsPro)
            {
                return new List<string>
                {
                    GlobalParametersOpenings.ColumnNameDepthOffset,
                    GlobalParametersOpenings.ColumnNameOpeningShape,
                    GlobalParametersOpenings.ColumnNameMarking,
                    GlobalParametersOpenings.ColumnNameElevationCalculationSystem,
                    GlobalParametersOpenings.ColumnNameElevationCalculationPosition,
                    GlobalParametersOpenings.ColumnNameOpeningDimensionsType,
                    GlobalParametersOpenings.ColumnNameOpeningDiameter,
                    GlobalParametersOpenings.ColumnNameOpeningWidth,
                    GlobalParametersOpenings.ColumnNameOpeningHeight
                };
            }
            else
            {
                return new List<string>
                {
                    GlobalParametersOpenings.ColumnNameDepthOffset,
                    GlobalParametersOpenings.ColumnNameOpeningShape,
                    GlobalParametersOpenings.ColumnNameMarking,
                    GlobalParametersOpenings.ColumnNameElevationCalculationSystem,
                    GlobalParametersOpenings.ColumnNameElevationCalculationPosition
                };
            }
        }

        /// <summary>
        /// Prepares additional columns for model openings with calculated parameters
        /// </summary>
        /// <returns></returns>
        public static List<string> AdditionalModelOpeningColumns()
        {
            // Adds calculated elevation and opening level to the new list from
            // AdditionalHtmlOpeningColumns, giving 14 columns in Pro and 9 in Free.
            var additionalColumns = AdditionalHtmlOpeningColumns();
            additionalColumns.Add(GlobalParametersOpenings.ColumnNameCalculatedElevation);
            additionalColumns.Add(GlobalParametersOpenings.ColumnNameOpeningLevel);
            return additionalColumns;
        }

        /// <summary>
        /// Prepares additional columns for revision openings, because they cannot be defined by size
        /// </summary>
        /// <returns></returns>
        public static List<string> AdditionalRevisionOpeningColumns()
        {
            // Removes the three size columns from the model list. In Free they are not there, so
            // RemoveAll changes nothing. Result: 11 columns in Pro (14 − 3) and 9 in Free.
            var additionalColumns = AdditionalModelOpeningColumns();
            additionalColumns.RemoveAll(x => x == GlobalParametersOpenings.ColumnNameOpeningDiameter);
            additionalColumns.RemoveAll(x => x == GlobalParametersOpenings.ColumnNameOpeningWidth);
            additionalColumns.RemoveAll(x => x == GlobalParametersOpenings.ColumnNameOpeningHeight);
            return additionalColumns;
        }

        /// <summary>
        /// Prepares list of read only model openings columns
        /// </summary>
        /// <returns></returns>
        public static List<string> ReadOnlyModelOpeningColumns()
        {
            // Six columns listed as read-only, including the two that
            // AdditionalModelOpeningColumns appends.
            return new List<string>
            {
                GlobalParametersOpenings.ColumnNameOpeningShape,
                GlobalParametersOpenings.ColumnNameOpeningDimensionsType,
                GlobalParametersOpenings.ColumnNameElevationCalculationSystem,
                GlobalParametersOpenings.ColumnNameElevationCalculationPosition,
                GlobalParametersOpenings.ColumnNameCalculatedElevation,
                GlobalParametersOpenings.ColumnNameOpeningLevel
            };
        }
        #endregion        

        #region Default columns and grouping for other windows
        /// <summary>
        /// Default, only common group. Will not be used in release.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, List<string>> DefaultInitialGrouping()
        {
            // One "Common" group holding Category, Level, Family and Type in that order.
            Dictionary<string, List<string>> groups = new Dictionary<string, List<string>>
            {
                { "Common", new List<string>() }
            };
            groups["Common"].Add("Category");
            groups["Common"].Add("Level");
            groups["Common"].Add("Family");
            groups["Common"].Add("Type");

            return groups;
        }

        /// <summary>
        /// Default, only common group, but with sorting by level is defined. Will not be used in release.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, List<string>> DefaultInitialStructuralGrouping()
        {
            // Same single group, with Level moved to the front ahead of Category.
            Dictionary<string, List<string>> groups = new Dictionary<string, List<string>>
            {
                { "Common", new List<string>() }
            };
            groups["Common"].Add("Level");
            groups["Common"].Add("Category");
            groups["Common"].Add("Family");
            groups["Common"].Add("Type");

            return groups;
        }

        /// <summary>
        /// Default column for Insert/Modify openings grid
        /// </summary>
        /// <returns></returns>
        public static List<ParameterInfo> DefaultInitialOpeningsParameters()
        {
            // Two default columns, length and construction type, both tagged with the Insulation
            // group. Each group label lookup is wrapped so that a failure leaves Group unset and
            // the column is still added.
            List<ParameterInfo> parametersInfo = new List<ParameterInfo>();

            // Label, id and built-in parameter all come from the same ParameterIdEnum value, which
            // keeps the three consistent.
            ParameterInfo parameterInfoLength = new ParameterInfo(
                LabelUtils.GetLabelFor((BuiltInParameter)ParameterIdEnum.ParameterIdLength),
                StorageType.Double)
            {
                ParameterId = (long)ParameterIdEnum.ParameterIdLength,
                BuiltinParam = (BuiltInParameter)ParameterIdEnum.ParameterIdLength,
                ParameterGroup = GroupTypeId.Insulation
            };

            try
            {
                parameterInfoLength.Group = LabelUtils.GetLabelForGroup(GroupTypeId.Insulation);
            }
            catch
            {
                // ignored
            }

            parametersInfo.Add(parameterInfoLength);

            ParameterInfo parameterInfoConstructionType = new ParameterInfo(
                LabelUtils.GetLabelFor((BuiltInParameter)ParameterIdEnum.ParameterIdConstructionType),
                StorageType.String)
            {
                ParameterId = (long)ParameterIdEnum.ParameterIdConstructionType,
                BuiltinParam = (BuiltInParameter)ParameterIdEnum.ParameterIdConstructionType,
                ParameterGroup = GroupTypeId.Insulation
            };

            try
            {
                parameterInfoConstructionType.Group = LabelUtils.GetLabelForGroup(GroupTypeId.Insulation);
            }
            catch
            {
                // ignored
            }

            parametersInfo.Add(parameterInfoConstructionType);
            return parametersInfo;
        }

        /// <summary>
        /// Default column for Structural Openings
        /// </summary>
        /// <returns></returns>
        public static List<ParameterInfo> DefaultInitialStructuralOpeningsParameters()
        {
            // A single default column: the mark parameter info supplied by ParameterInfo.
            return new List<ParameterInfo>
            {
                ParameterInfo.GetMarkParameterInfo()
            };
        }        

        /// <summary>
        /// Default column for Insert/Modify openings grid
        /// </summary>
        /// <returns></returns>
        public static List<ParameterInfo> DefaultInitialDampersParameters()
        {
            // One default column for a built-in parameter given by numeric id. Unlike the opening
            // defaults, the group label lookup here is not wrapped, so an exception from it
            // reaches the caller.
            List<ParameterInfo> parametersInfo = new List<ParameterInfo>();

            ParameterInfo parameterInfoConstructionType = new ParameterInfo(
                LabelUtils.GetLabelFor((BuiltInParameter)(-1150434)),
                StorageType.String)
            {
                ParameterId = -1150434,
                BuiltinParam = (BuiltInParameter)(-1150434),
                Group = LabelUtils.GetLabelForGroup(GroupTypeId.Insulation)
            };
            parametersInfo.Add(parameterInfoConstructionType);
            return parametersInfo;
        }

        /// <summary>
        /// Default, only common group, but with sorting by level is defined. Will not be used in release.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, List<string>> DefaultInitialDampersConfigurationGrouping()
        {
            // Category, Family and Type in one "Common" group, with no Level entry.
            Dictionary<string, List<string>> groups = new Dictionary<string, List<string>>
            {
                { "Common", new List<string>() }
            };
            groups["Common"].Add("Category");
            groups["Common"].Add("Family");
            groups["Common"].Add("Type");

            return groups;
        }

        /// <summary>
        /// Default column for Damper configuration windows
        /// </summary>
        /// <returns></returns>
        public static List<ParameterInfo> DefaultInitialDampersConfigurationParameters()
        {
            // One type-name column in the Identity Data group; the label lookups are not wrapped
            // in try/catch, so their exceptions reach the caller.
            List<ParameterInfo> parametersInfo = new List<ParameterInfo>();

            ParameterInfo parameterInfoConstructionType = new ParameterInfo(
                LabelUtils.GetLabelFor((BuiltInParameter)ParameterIdEnum.ParameterIdTypeName),
                StorageType.String)
            {

                BuiltinParam = (BuiltInParameter)ParameterIdEnum.ParameterIdTypeName,
                ParameterId = (long)ParameterIdEnum.ParameterIdTypeName,
                Group = LabelUtils.GetLabelForGroup(GroupTypeId.IdentityData)
            };
            parametersInfo.Add(parameterInfoConstructionType);
            return parametersInfo;
        }
        #endregion

        #region Element category
        /// <summary>
        /// Converts piping system to specyfic opening type
        /// </summary>
        /// <param name="pipeSystemType"></param>
        /// <returns></returns>
        public static ElementCategory GetElementCategoryEnumByPipingSystemType(PipeSystemType pipeSystemType)
        {
            // Folds piping system types into opening categories. The four fire protection kinds
            // share one category, as do sanitary and vent, domestic hot and cold water, supply and
            // return hydronic, and undefined, other, fitting and global. Example: DomesticHotWater
            // gives PipeCooling; any value not listed gives Undefined.
            switch (pipeSystemType)
            {
                case PipeSystemType.FireProtectWet:
                case PipeSystemType.FireProtectDry:
                case PipeSystemType.FireProtectPreaction:
                case PipeSystemType.FireProtectOther:
                    return ElementCategory.PipeFireExtinguish;
                case PipeSystemType.Sanitary:
                case PipeSystemType.Vent:
                    return ElementCategory.PipeRainWater;
                case PipeSystemType.DomesticHotWater:
                case PipeSystemType.DomesticColdWater:
                    return ElementCategory.PipeCooling;
                case PipeSystemType.SupplyHydronic:
                case PipeSystemType.ReturnHydronic:
                    return ElementCategory.PipeHeating;
                case PipeSystemType.UndefinedSystemType:
                case PipeSystemType.OtherPipe:
                case PipeSystemType.Fitting:
                case PipeSystemType.Global:
                    return ElementCategory.PipeOther;
                default:
                    return ElementCategory.Undefined;
            }
        }

        /// <summary>
        /// Converts cutting models to specyfic categories
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static ElementCategory GetElementCategoryEnumByCutElement(CuttingElement element, OpeningShape openingForm)
        {
            // The element itself must not be null; a null oElement returns Undefined.
            if (element.oElement != null)
            {
                // If reading the category fails, cat stays -1, so only the type tests below can
                // still match.
                long cat = -1;
                try
                {
                    cat = element.oElement.Category.Id.IntOrLong();
                }
                catch
                {
                }

                // The branches are tested in order and the first match wins. The type tests catch
                // pipe, duct, tray and conduit elements, and the category ids also catch the
                // matching fittings.
                if (element.oElement is Pipe ||
                    cat == -2008044 ||//Category:    Pipe Curves; "{062E890C-C1D5-4F93-AC72-A3FC125D4F32}" or  CategoryId: -2008044
                    cat == -2008049)//Category:    Pipe Fittings; "{0cdfe8b9-ce38-452e-af37-ae738758d1fc}" or  CategoryId: -2008049
                {
                    // Pipes and pipe fittings are classified by the piping system type that
                    // MepSystemUtils reports for them.
                    return GetElementCategoryEnumByPipingSystemType(FenteTia.MepUtils.MepSystemUtils.GetPipeSystemType(element.oElement));
                }
                else if (element.oElement is Duct ||
                    cat == -2008000 ||//Category:    Ducts; "{8E13FC57-D14F-464B-94CE-232100C58FB9}" or  CategoryId: -2008000
                    cat == -2008010)//Category:    Duct Fittings; "{34bcf9d2-6971-44fb-b335-cdc9d34d6be9}" or  CategoryId: -2008010
                {
                    try
                    {
                        // ProfileShape is cast to ConnectorProfileType; an Invalid value or an
                        // exception skips to the shape-based fallback below.
                        ConnectorProfileType cpt = (ConnectorProfileType)element.ProfileShape;
                        if (cpt != ConnectorProfileType.Invalid)
                        {
                            switch (cpt)
                            {
                                case ConnectorProfileType.Rectangular:
                                    return ElementCategory.DuctRectangular;
                                case ConnectorProfileType.Round:
                                    return ElementCategory.DuctRound;
                                case ConnectorProfileType.Oval:
                                    return ElementCategory.DuctOval;
                                default:
                                    // Any other valid profile is also treated as rectangular.
                                    return ElementCategory.DuctRectangular;
                            }
                        }
                    }
                    catch
                    {
                    }

                    //by default.
                    if (openingForm == OpeningShape.Rectangular)
                    {
                        // The fallback uses the requested opening shape: Rectangular gives
                        // DuctRectangular, and any other shape gives DuctRound.
                        return ElementCategory.DuctRectangular;
                    }
                    return ElementCategory.DuctRound;
                }
                else if (element.oElement is CableTray ||
                    cat == -2008130 ||//Category:    Cable Tray; "{FBF867C5-878F-4EAE-8D5E-18F2DF739A77}" or  CategoryId: -2008130
                    cat == -2008126)//Category:    Cable Tray Fittings; "{5FE5AB09-5C6A-4e32-90C8-BC2E7629B686}" or  CategoryId: -2008126
                {
                    return ElementCategory.CableTray;
                }
                else if (element.oElement is Conduit ||
                    cat == -2008132 ||//Category:    Conduit; "{DB8F09B3-50CB-4121-9828-976EC831434D}" or  CategoryId: -2008132
                    cat == -2008128)//Category:    Conduit Fittings; "{D731A3EC-25B8-4124-A7D6-F3B38A53AE33}" or  CategoryId: -2008128
                {
                    return ElementCategory.Conduit;
                }
                else if (element.oElement is FamilyInstance && cat == -2001320)
                {
                    // Structural Framing elements, whether a FamilyInstance or a DirectShape, map
                    // to Column; Structural Columns and plain Columns fall through to Undefined.
                    return ElementCategory.Column;
                }
                else if (element.oElement is DirectShape && cat == -2001320)//Category:    Structural Framing
                {
                    return ElementCategory.Column;
                }
            }
            return ElementCategory.Undefined;
        }
        #endregion

        #region Available shapes categoreis
        /// <summary>
        /// Returns list of available shapes for given element category
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public static List<OpeningShape> GetAvailableShapesForElementCategory(ElementCategory category)
        {
            try
            {
                // Categories with a round section offer Round first and then Rectangular. Every
                // other category, including Undefined, offers only Rectangular. Each call returns
                // a new list.
                switch (category)
                {
                    case ElementCategory.DuctRound:
                    case ElementCategory.PipeFireExtinguish:
                    case ElementCategory.PipeRainWater:
                    case ElementCategory.PipeCooling:
                    case ElementCategory.PipeHeating:
                    case ElementCategory.Conduit:
                    case ElementCategory.PipeOther:
                        return new List<OpeningShape>
                        {
                            OpeningShape.Round,
                            OpeningShape.Rectangular
                        };
                    case ElementCategory.DuctRectangular:
                    case ElementCategory.DuctOval:
                    case ElementCategory.CableTray:
                    case ElementCategory.Column:
                        return new List<OpeningShape>
                        {
                            OpeningShape.Rectangular
                        };
                    default:
                        return new List<OpeningShape>
                        {
                            OpeningShape.Rectangular
                        };
                }
            }
            catch { }
            // The catch path returns the same single-shape list as the default case.
            return new List<OpeningShape>
            {
                OpeningShape.Rectangular
            };
        }
        #endregion

        #region Legend colors
        public static List<ColorValue> LegendColorValues()
        {
            // Four legend entries, each pairing a theme grid row colour with a caption for added,
            // deleted, moved or dimension-changed rows; the third argument is empty for all four.
            return new List<ColorValue>
            {
                new ColorValue(SharedResourcesExtensions.GetColor(ThemeResourceKey.ColorBrushtedGridAddedRow), CutOpeningMui.GetString("buttonAdd"), string.Empty),
                new ColorValue(SharedResourcesExtensions.GetColor(ThemeResourceKey.ColorBrushtedGridDeletedRow), CutOpeningMui.GetString("globalCaptionDelete"), string.Empty),
                new ColorValue(SharedResourcesExtensions.GetColor(ThemeResourceKey.ColorBrushtedGridMovedRow), CutOpeningMui.GetString("globalCaptionChangePosition"), string.Empty),
                new ColorValue(SharedResourcesExtensions.GetColor(ThemeResourceKey.ColorBrushtedGridPairedRow), CutOpeningMui.GetString("globalCaptionChangeDimension"), string.Empty)
            };
        }
        #endregion

        #region Opening shape from element
        /// <summary>
        /// Returns shape of the element based on his category (only for MEP curves)
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static OpeningShape GetMepCurveOpeningShape(Element element)
        {
            // The shape comes from HangersManager.GetShape with false as its second argument. Only
            // Round gives a round opening; every other profile, oval included, becomes
            // Rectangular.
            ConnectorProfileType shape = HangersManager.GetShape(element, false);

            if (shape == ConnectorProfileType.Round)
            {
                return OpeningShape.Round;
            }
            else
            {
                return OpeningShape.Rectangular;
            }
        }
        #endregion
        #region Generic parsers
        /// <summary>
        /// Parses Enum from string
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="input"></param>
        /// <param name="theEnum"></param>
        /// <returns></returns>
        public static bool EnumTryParse<T>(string input, out T theEnum)
        {
            // Starts at default(T), so a failed parse still sets the out value. Enum.GetValues
            // sits outside the try, so a T that is not an enum throws to the caller.
            theEnum = default(T);
            foreach (Enum item in Enum.GetValues(typeof(T)))
            {
                try
                {
                    // Matches either the member name or the text EnumHelper.GetDescription
                    // returns, using exact, case-sensitive comparison; the first member in
                    // GetValues order that matches wins. Example: "Round" for OpeningShape matches
                    // OpeningShape.Round by name.
                    if (item.ToString() == input || EnumHelper.GetDescription(item) == input)
                    {
                        // Converts the matched Enum value back to T before returning true.
                        theEnum = (T)Convert.ChangeType(item, typeof(T));
                        return true;
                    }
                }
                catch
                {

                }
            }
            // No member matched: the method returns false and theEnum keeps default(T).
            return false;
        }
        #endregion

        public static List<string> GetReservedDimensionsNames()
        {
            // Starts the list with the fixed single-name fields; the split variants and the
            // approval names are added afterwards.
            var reservedNames = new List<string>
            {
                GlobalParametersOpenings.ParameterNameSlope,
                GlobalParametersOpenings.ParameterNameRotate,
                GlobalParametersOpenings.ParameterNameFaceOffset,
                GlobalParametersOpenings.ParameterNameDiameterComputed,
                GlobalParametersOpenings.ParameterNameWidthComputed,
                GlobalParametersOpenings.ParameterNameHeightComputed,
                GlobalParametersOpenings.ParameterNameDepthOffset,
                GlobalParametersOpenings.ParameterNameAdditionalTopCutOffset,
                GlobalParametersOpenings.ParameterNameAdditionalBottomCutOffset,
                GlobalParametersOpenings.ParameterNameHost,
                GlobalParametersOpenings.ParameterNameSystemClassification,
                GlobalParametersOpenings.ParameterNameSystemType,
                GlobalParametersOpenings.ParameterNameSystemName,
                GlobalParametersOpenings.ParameterNameServiceType,
                GlobalParametersOpenings.ParameterNameOpeningMark,
                GlobalParametersOpenings.ParameterNameOpeningShape,
                GlobalParametersOpenings.ParameterNameOpeningElevation,
                GlobalParametersOpenings.ParameterNameOpeningLevel,
                GlobalParametersOpenings.ParameterNameDateCreated,
                GlobalParametersOpenings.ParameterNameConfigurationName,
                GlobalParametersOpenings.ParameterNameInsertedBy,
            };

            // Splitting on ';' expands a field into its variants. Depth_Computed has no separator
            // and adds one name, while the cut offset field holds five variants and adds five
            // names with each AddRange. The list is not de-duplicated.
            reservedNames.AddRange(GlobalParametersOpenings.ParameterNameDepthComputed.Split(';'));
            reservedNames.AddRange(GlobalParametersOpenings.ParameterNameCutOffset.Split(';'));
            reservedNames.AddRange(GlobalParametersOpenings.ParameterNameCutOffset.Split(';'));
            
            // Approval parameter names come from ExportedOpeningApproval and are added last.
            reservedNames.AddRange(ExportedOpeningApproval.ApprovalParameterNames);            
            return reservedNames;
        }
    }
}
