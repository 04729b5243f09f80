/*
 * Holds the computed shape, width, height, depth and face offset of one opening and moves these
 * values between element pairs and Revit family instances. GetWH turns a pair's dimensions into
 * half width and half height, depending on where the dimensions came from and on how the element
 * and opening forms differ, and constant opening sizes override that. SetDimensions writes the
 * values to an instance's computed parameters, but only where they differ.
 * AssignInsertionDimensions copies them back onto the pair's inserted dimensions.
 * GetWHRecalculated enlarges a section for a sloped passage through a host of given thickness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DepthCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndShape.DeltaWHCalculation;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models;
using FenteTia.ElementUtils;
using FenteTia.Geometry;
using FenteTia.Geometry.Curves;
using FenteTia.Geometry.Extensions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningDimensionsAndForms
{
    public class DimensionsAndShape
    {
        public OpeningShape Shape { get; set; }
        public double W { get; set; }
        public double H { get; set; }
        public double Depth { get; set; }
        public double FaceOffset { get; set; }

        /// <summary>
        /// True when the opening should not cut through the full host depth; the flag is passed on
        /// to the pair's inserted dimensions.
        /// </summary>
        public bool PartialDepthCutout { get; set; }

        /// <summary>
        /// A round opening's diameter is the larger of the two sizes.
        /// </summary>
        public double GetDiameter()
        {
            return Math.Max(H, W);
        }
        /// <summary>
        /// Each parameter is written only when its current value differs by more than
        /// DoubleUtilities' tolerance, so parameters that already match are left alone; any
        /// exception ends the method silently, keeping the parameters written before it.
        /// </summary>
        public void SetDimensions(Element instance)
        {
            try
            {
                switch (Shape)
                {
                    // Round openings store one diameter, the larger of H and W, and skip the write
                    // when the instance has no such parameter.
                    case OpeningShape.Round:
                        var val = instance.GetParameterValueAsDoubleNotNullable(
                            GlobalParametersOpenings.ParameterNameDiameterComputed);
                        var newVal = Math.Max(H, W);
                        if (!(DoubleUtilities.IsDoublesEqual(val, newVal)))
                        {
                            var parameter = instance.GetParameter(
                                GlobalParametersOpenings.ParameterNameDiameterComputed);
                            if (parameter is not null)
                                ParameterUtilsAc.SetParameterValue(parameter, newVal);
                        }

                        break;
                    // Rectangular openings set width and height separately, each skipped when its
                    // parameter is missing.
                    case OpeningShape.RectangularOrSquare:
                        if (!(DoubleUtilities.IsDoublesEqual(
                                instance.GetParameterValueAsDoubleNotNullable(GlobalParametersOpenings
                                    .ParameterNameWidthComputed), W)))
                        {
                            var parameter = instance.GetParameter(
                                GlobalParametersOpenings.ParameterNameWidthComputed);
                            if (parameter is not null)
                                ParameterUtilsAc.SetParameterValue(parameter, W);
                        }


                        if (!(DoubleUtilities.IsDoublesEqual(
                                instance.GetParameterValueAsDoubleNotNullable(GlobalParametersOpenings
                                    .ParameterNameHeightComputed), H)))
                        {
                            var parameter = instance.GetParameter(
                                GlobalParametersOpenings.ParameterNameHeightComputed);
                            if (parameter is not null)
                                ParameterUtilsAc.SetParameterValue(parameter, H);
                        }

                        break;
                }

                // Depth and face offset are set for every shape and are looked up by their
                // multi-language names.
                if (!(DoubleUtilities.IsDoublesEqual(
                        instance.GetParameterValueAsDoubleNotNullable(GlobalParametersOpenings
                            .ParameterNameDepthComputed), Depth)))
                {
                    ParameterUtilsAc.SetParameterValue(
                        instance.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameDepthComputed),
                        Depth);
                }

                if (!(DoubleUtilities.IsDoublesEqual(
                        instance.GetParameterValueAsDoubleNotNullable(GlobalParametersOpenings
                            .ParameterNameFaceOffset), FaceOffset)))
                {
                    ParameterUtilsAc.SetParameterValue(
                        instance.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameFaceOffset),
                        FaceOffset);
                }
            }
            catch (Exception)
            {
            }



        }

        /// <summary>
        /// Outputs half sizes, not full sizes; both stay 0 when the pair or its dimensions are
        /// null, and in that case the constant-size override below is not applied either.
        /// </summary>
        public static void GetWH(ElementPair pair, out double w, out double h)
        {
            w = 0;
            h = 0;

            if (pair?.Dimentions != null)
            {
                // Dimensions from MEP insertion and from a 2D CAD file are read the same way:
                // nominal height and width, except that a round opening uses the actual outer
                // diameter for both.
                if (pair.Dimentions.Source == DimensionsSource.MepInsertion)
                {
                    h = pair.Dimentions.HeightOrOuterDiameter / 2;
                    w = pair.Dimentions.WidthOrInnerDiameter / 2;

                    if (pair.CurrentElementForm == OpeningShape.Round)
                    {
                        h = pair.Dimentions.ActualHeightOrOuterDiameter / 2;
                        w = pair.Dimentions.ActualHeightOrOuterDiameter / 2;
                    }
                }
                else if (pair.Dimentions.Source == DimensionsSource.From2DTransitCadFile)
                {
                   //take the height and width of the cad object with all offset
                   h = pair.Dimentions.HeightOrOuterDiameter / 2;
                   w = pair.Dimentions.WidthOrInnerDiameter / 2;
                   if (pair.CurrentElementForm == OpeningShape.Round)
                   {
                       h = pair.Dimentions.ActualHeightOrOuterDiameter / 2; 
                       w = pair.Dimentions.ActualHeightOrOuterDiameter / 2;
                   }
                }
                else
                {
                    // Other sources start from the actual height and the nominal width.
                    h = pair.Dimentions.ActualHeightOrOuterDiameter / 2;
                    w = pair.Dimentions.WidthOrInnerDiameter / 2;

                    if (pair.CurrentElementForm == OpeningShape.Round)
                    {
                        w = pair.Dimentions.ActualHeightOrOuterDiameter / 2;
                    }

                    // A round element cut by a rectangular opening gets a square section of its
                    // actual diameter.
                    if (pair.CurrentElementForm == OpeningShape.RectangularOrSquare 
                        && pair.ElementForm == OpeningShape.Round)//for diag size in rect
                    {
                        w = pair.Dimentions.ActualHeightOrOuterDiameter / 2;
                    }

                    // A rectangular element cut by a round opening needs the half diagonal as its
                    // radius, e.g. actual height 0.6 and width 0.8 give sqrt(0.3² + 0.4²) = 0.5
                    // for both halves, a 1.0 diameter.
                    if (pair.ElementForm == OpeningShape.RectangularOrSquare 
                        && pair.CurrentElementForm == OpeningShape.Round)//for diag size in rect
                    {
                        w = Math.Sqrt(Math.Pow(pair.Dimentions.ActualHeightOrOuterDiameter / 2, 2) +
                                      Math.Pow(pair.Dimentions.WidthOrInnerDiameter / 2, 2));
                        h = w;
                    }
                }

                // Constant sizes replace whatever was computed above; round openings take half the
                // constant diameter and return early, other shapes take half the constant height
                // and width.
                if (pair.OpeningDimensionsType == OpeningSizeType.ConstDims)
                {
                    if (pair.CurrentElementForm == OpeningShape.Round)
                    {
                        h = pair.OpeningDiameterConst / 2;
                        w = pair.OpeningDiameterConst / 2;
                        return;
                    }
                    h = pair.OpeningHeightConst / 2;
                    w = pair.OpeningWidthConst / 2;
                }
            }
        }

        /// <summary>
        /// Widens each size by the slope across the host: the shift is size * delta / thickness,
        /// the hypotenuse of size and shift is taken, then doubled, and the delta is added. For
        /// example, width 0.5, horizontal delta 0.2 and thickness 1 give a shift of 0.1, d1 ≈ 0.51
        /// and a result of about 1.22. A thickness of 0 makes the double division infinite or NaN.
        /// </summary>
        public static void GetWHRecalculated(double width, double height, double horizontal_delta,
            double vertical_delta,
            double hostThickness, out double widthRecalculated, out double heightRecalculated)
        {
            var deltaShiftW = width * horizontal_delta / hostThickness;
            double d1 = Math.Sqrt(Math.Pow(width, 2) + Math.Pow(deltaShiftW, 2));
            double d2 = 0;
            var deltaShiftH = height * vertical_delta / hostThickness;
            // Height is only stretched when the vertical delta exceeds 0.01; the width has no such
            // threshold.
            if (vertical_delta > .01)
            {
                d2 = Math.Sqrt(Math.Pow(height, 2) + Math.Pow(deltaShiftH, 2));
            }
            else
            {
                d2 = height;
            }

            widthRecalculated = d1 * 2 + horizontal_delta;
            heightRecalculated = d2 * 2 + vertical_delta;
        }

        /// <summary>
        /// For round openings the larger size goes to HeightOrOuterDiameter and DimOD and the
        /// smaller to WidthOrInnerDiameter, whichever of H and W held it; rectangles copy H and W
        /// as they are.
        /// </summary>
        public void AssignInsertionDimensions(ElementPair item)
        {
            if (Shape == OpeningShape.Round)
            {
                //corrections for rounding
                List<double> dims = [H, W];
                item.InsertedDimentions.HeightOrOuterDiameter = dims.Max(x => x);
                item.InsertedDimentions.WidthOrInnerDiameter = dims.Min(x => x);
                item.InsertedDimentions.DimOD = dims.Max(x => x);

            }
            else
            {
                item.InsertedDimentions.HeightOrOuterDiameter = H;
                item.InsertedDimentions.WidthOrInnerDiameter = W;
            }

            // Depth is written to both the pair and its inserted dimensions.
            item.Depth = Depth;
            item.InsertedDimentions.Depth = Depth;
            item.InsertedDimentions.PartialDepthCutout = PartialDepthCutout;

        }

        
    }
}
