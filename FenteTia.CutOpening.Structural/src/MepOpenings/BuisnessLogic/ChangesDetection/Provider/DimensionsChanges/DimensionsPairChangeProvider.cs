/*
 * Checks whether a Rectangular or Round opening's computed size parameters still match the size
 * its pair expects. It returns a list that is either empty or holds ChangeDimension. Provide reads
 * width and height, or the diameter into height, and then picks the target size by OpeningStatus
 * and OpeningDimensionsType: inserted dimensions for non-independent openings, and constants or
 * stored dimensions for independent ones. For most independent cases a first mismatch is rechecked
 * against the size from DimAndShapeForRevisionProvider on the shared manager, so that provider
 * runs only when needed. Any exception is swallowed and gives an empty list.
 */
using System;
using System.Collections.Generic;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Mui;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.Comparers;
using FenteTia.Geometry;
using FenteTia.MepUtils;
using FenteTia.Utilities;
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;
using FenteTia.Common.Processing.SingleItem;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.DimensionsChanges
{
    /// <summary>
    /// Compares the computed width and height, or the diameter, with the size the pair expects.
    /// Adds at most one ChangeDimension entry.
    /// </summary>
    public class DimensionsPairChangeProvider: IPairChangesProvider,IChangesProvider<ElementPair,List<ElementChangeType>>
    {
        /// <summary>
        /// The manager's BimParser supplies DimAndShapeForRevisionProvider, the source of the
        /// recomputed size used to confirm mismatches. It is set once, in the constructor.
        /// </summary>
        private CoBimCoreManager _docH;

        public DimensionsPairChangeProvider(CoBimCoreManager docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// A null oElement skips every check, so itemChange stays None and the returned list is
        /// empty.
        /// </summary>
        public List<ElementChangeType> Provide(ElementPair item)
        {
            var changeTypeList = new List<ElementChangeType>();
            try
            {
                // itemChange only ever moves from None to ChangeDimension, and at most one branch
                // sets it, so the list never gets more than one entry.
                ElementChangeType itemChange = ElementChangeType.None;
                // A missing or non-double parameter leaves 0 here, which then mismatches any
                // nonzero expected size.
                double width = 0;
                double height = 0;
                if (item.oElement != null)
                {
                    // Shapes other than Rectangular and Round are not checked.
                    if (item.CurrentElementForm == OpeningShape.Rectangular)
                    {
                        Parameter openingWidth= item.oElement.GetParameter(GlobalParametersOpenings.ParameterNameWidthComputed);
                        Parameter openingHeight= item.oElement.GetParameter(GlobalParametersOpenings.ParameterNameHeightComputed);

                        if (openingWidth != null && openingWidth.StorageType == StorageType.Double)
                        {
                            // The value is compared through DoubleUtilities.IsDoublesEqual with
                            // its default tolerance, unlike the depth checks, which pass explicit
                            // tolerances.
                            width = openingWidth.GetParameterValueAsDoubleNotNullable();
                        }

                        if (openingHeight != null && openingHeight.StorageType == StorageType.Double)
                        {
                            height = openingHeight.GetParameterValueAsDoubleNotNullable();
                        }

                      
                        // Independent openings are checked against sizes from the pair's settings;
                        // all others are checked against the inserted dimensions.
                        if (item.OpeningStatus == OpeningType.Independent)
                        {
                            if (item.OpeningDimensionsType == OpeningSizeType.Uniform)
                            {
                                // Uniform: the constant sizes are checked first. The current
                                // required size is requested only on a mismatch, so a size
                                // matching either the constants or the recomputed size is not
                                // reported.
                                if (!DoubleUtilities.IsDoublesEqual( height, item.OpeningHeightConst) ||
                                    !DoubleUtilities.IsDoublesEqual(width ,item.OpeningWidthConst))
                                {
                                    // Example: a stored 0.5 × 0.3 against constants 0.4 × 0.3 is a
                                    // mismatch. If the provider then returns W 0.5 and H 0.3, no
                                    // change is reported. If it returns W 0.6, ChangeDimension is
                                    // set.
                                    var dimAndShape =
                                        _docH.BimParser.DimAndShapeForRevisionProvider
                                            .Provide(item);
                                    if (dimAndShape != null)
                                    {
                                        // The recomputed H is checked against height and W against
                                        // width; a difference in either one is enough.
                                        if (!DoubleUtilities.IsDoublesEqual(height, dimAndShape.DimAndShape.H) ||
                                            !DoubleUtilities.IsDoublesEqual(width, dimAndShape.DimAndShape.W))
                                        {
                                            itemChange = ElementChangeType.ChangeDimension;
                                        }
                                    }

                                    // When no recomputed size can be obtained, that alone counts
                                    // as a change.
                                    if (dimAndShape == null)
                                    {
                                        itemChange = ElementChangeType.ChangeDimension;
                                    }
                                }
                            }
                            else
                            {
                                // Non-uniform: a mismatch with the stored dimensions is confirmed
                                // against the recomputed size. No recomputed size also counts as a change.
                                if (!DoubleUtilities.IsDoublesEqual(width, item.Dimentions.WidthOrInnerDiameter) ||
                                    !DoubleUtilities.IsDoublesEqual(height, item.Dimentions.HeightOrOuterDiameter))
                                {
                                    // This follows the same confirm-then-fallback flow as the
                                    // uniform branch. Only the first comparison differs, since it
                                    // uses Dimentions instead of the constants.
                                    var dimAndShape =
                                        _docH.BimParser.DimAndShapeForRevisionProvider
                                            .Provide(item);
                                    if (dimAndShape != null)
                                    {
                                        if (!DoubleUtilities.IsDoublesEqual(height, dimAndShape.DimAndShape.H) ||
                                            !DoubleUtilities.IsDoublesEqual(width, dimAndShape.DimAndShape.W))
                                        {
                                            itemChange = ElementChangeType.ChangeDimension;
                                        }
                                    }

                                    if (dimAndShape == null)
                                    {
                                        itemChange = ElementChangeType.ChangeDimension;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-independent openings have no recomputation step, so any
                            // difference from InsertedDimentions is reported directly.
                            if (!DoubleUtilities.IsDoublesEqual(width, item.InsertedDimentions.WidthOrInnerDiameter) ||
                                !DoubleUtilities.IsDoublesEqual(height, item.InsertedDimentions.HeightOrOuterDiameter))
                            {
                                itemChange = ElementChangeType.ChangeDimension;
                            }
                        }
                    }
                    else if(item.CurrentElementForm == OpeningShape.Round)
                    {
                        // The diameter is kept in height so the round branch can share the
                        // comparison helpers.
                        Parameter openingDiameter =
                            item.oElement.GetParameter(GlobalParametersOpenings.ParameterNameDiameterComputed);
                        if (openingDiameter != null && openingDiameter.StorageType == StorageType.Double)
                        {
                            // width stays 0 in the round branch and is never read there.
                            height = openingDiameter.GetParameterValueAsDoubleNotNullable();
                        }
                        
                        if (item.OpeningStatus == OpeningType.Independent)
                        {
                            if (item.OpeningDimensionsType == OpeningSizeType.Uniform)
                            {
                                // Uniform round openings are compared with the constant diameter
                                // only.
                                if (!DoubleUtilities.IsDoublesEqual(height, item.OpeningDiameterConst))
                                {
                                    // Unlike the rectangular uniform case, no recomputed diameter
                                    // is consulted here. Any difference from OpeningDiameterConst
                                    // is reported.
                                    itemChange = ElementChangeType.ChangeDimension;
                                }
                            }
                            else
                            {
                                // Non-uniform round: a mismatch is confirmed against the
                                // recomputed diameter. No recomputed value also counts as a
                                // change.
                                if (!DoubleUtilities.IsDoublesEqual(height, item.Dimentions.ActualHeightOrOuterDiameter))
                                {
                                    var dimAndShape =
                                        _docH.BimParser.DimAndShapeForRevisionProvider
                                            .Provide(item);
                                    if (dimAndShape!= null  )
                                    {
                                        // GetDiameter reduces the recomputed DimAndShape to a
                                        // single value so it can be compared with the stored
                                        // diameter.
                                        if(!DoubleUtilities.IsDoublesEqual(height, dimAndShape.DimAndShape.GetDiameter()))
                                        {
                                            itemChange = ElementChangeType.ChangeDimension;
                                        }
                                    }
                                    
                                    if (dimAndShape== null)
                                    {
                                        itemChange = ElementChangeType.ChangeDimension;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-independent round openings use the inserted outer diameter.
                            if (!DoubleUtilities.IsDoublesEqual(height, item.InsertedDimentions.ActualHeightOrOuterDiameter))
                            {
                                itemChange = ElementChangeType.ChangeDimension;
                            }
                        }
                    }
                }
               
                // Adding only a non-None result means an unchanged pair yields an empty list.
                if (itemChange != ElementChangeType.None)
                {
                    changeTypeList.Add(itemChange);
                }
            }
            catch (Exception e)
            {
                
            }

            // This line is also reached after a swallowed exception, so a failure looks the same
            // as no change.
            return changeTypeList;
        }

       
    }
}
