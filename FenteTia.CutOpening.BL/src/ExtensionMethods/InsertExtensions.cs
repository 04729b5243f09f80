/*
 * Fills an insert's dimension data from a parse result and builds Revit solids that represent the
 * insert's opening volume. GetSolidByShape chooses the round or rectangular builder from the
 * insert's shape. Both builders take their axes from GetVectors, which reads the family instance
 * transform. They map those axes and the location point through the caller's transform, then
 * extrude a closed curve loop along the depth axis with GetSolid. Every builder logs any exception
 * and returns null, and each one reads Dimensions, so AssignDimensionsInformation or another
 * source must set it first.
 */
using System;
using System.Collections.Generic;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Geometry;
using FenteTia.Geometry.Extensions;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.LoggingUtility;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.ExtensionMethods
{
    public static class InsertExtensions
    {
        public static void AssignDimensionsInformation(this IInsert insert, InsertionParsingResult data)
        {
            // An existing Dimensions object is kept and only the parsed fields are overwritten, so
            // values not set here, such as the cut offsets, survive.
            if (insert.Dimensions == null)
                insert.Dimensions = new Domain.DTO.ItemDimensions();

            insert.Dimensions.Width = data.W;
            insert.Dimensions.Height = data.H;
            insert.Dimensions.Diameter = data.GetDiameter();
            insert.Dimensions.FaceOffset = data.FaceOffset;
            insert.Dimensions.DepthOffset = data.DepthOffset;
            insert.Dimensions.Depth = data.Depth;
        }

        public static SizeVectors GetVectors(this IInsert item)
        {
            SizeVectors vectors = null;
            try
            {
                // A null item, or an element that is not a FamilyInstance, leaves the vectors
                // null.
                if ((item?.E as FamilyInstance) is FamilyInstance fi)
                {
                    Transform transform = fi.GetTransform();
                    // Depth runs along the negated local Z axis, so extrusion goes opposite to the
                    // family's BasisZ.
                    vectors = new SizeVectors(transform.BasisX, transform.BasisY, transform.BasisZ.Negate());
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex);
            }

            return vectors;
        }

        public static Solid? GetSolidByShape(this IInsert item,
                                             Transform    transform,
                                             bool         includeOffsets = false)
        {
            Solid? solid = null;
            try
            {
                // Shapes other than Round and Rect match no case and give a null solid.
                switch (item.Shape)
                {
                    case OpeningShape.Round:
                        solid = GetRoundSolid(item,transform, includeOffsets);
                        break;
                    case OpeningShape.Rect:
                        solid = GetRectangularSolid(item, transform, includeConfigOffsets: includeOffsets);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex);
            }
            return solid;
        }

        public static Solid? GetRectangularSolid(this IInsert item,
                                                 Transform transform,
                                                 double manualOffset = 0d,
                                                 bool includeConfigOffsets = false)
        {
            Solid? solid = null;
            try
            {
                XYZ locationPoint = transform.OfPoint(item.E.GetLocationPointPoint());

                SizeVectors vectors = item.GetVectors();

                XYZ width = transform.OfVector(vectors.W);
                XYZ height = transform.OfVector(vectors.H);
                XYZ depth = transform.OfVector(vectors.L);

                // Only Rect uses separate width and height; any other shape uses the diameter for
                // both, giving a square profile.
                double itemW = item.Shape == OpeningShape.Rect
                                   ? item.Dimensions.GetWidth()
                                   : item.Dimensions.GetDiameter();
                double itemH = item.Shape == OpeningShape.Rect
                                   ? item.Dimensions.GetHeight()
                                   : item.Dimensions.GetDiameter();

                // The manual offset is added on both sides of width and height but only once to
                // depth: width 0.5 with offset 0.1 becomes 0.7, while depth 0.3 becomes 0.4.
                itemW += 2 * manualOffset;
                itemH += 2 * manualOffset;

                double itemD = item.Dimensions.Depth + manualOffset;

                if (includeConfigOffsets)
                {
                    // The cut offset pads both sides symbolically, and the additional offsets pad
                    // one side each: width 0.5, CutOffset 0.05, left 0.02 and right 0 gives 0.62.
                    itemW += item.Dimensions.CutOffset * 2 + item.Dimensions.AdditionalLeftCutOffset + item.Dimensions.AdditionalRightCutOffset;
                    itemH += item.Dimensions.CutOffset * 2 + item.Dimensions.AdditionalTopCutOffset + item.Dimensions.AdditionalBottomCutOffset;
                    itemD += item.Dimensions.DepthOffset + item.Dimensions.FaceOffset;
                }

                // xMin is the corner half a width and half a height back from the location point,
                // so the rectangle is centred on that point.
                XYZ xMin = locationPoint + width.Negate()  * (itemW / 2) +
                           height.Negate() * (itemH / 2);

                // The other three corners step from xMin by the full height and width, and the
                // four lines run xMin, yMin, xyMin, zMin and back to xMin, forming one closed
                // loop.
                XYZ yMin = xMin + height * itemH;

                XYZ zMin = xMin + width * itemW;
                XYZ xyMin = yMin + width * itemW;

                solid = new List<Curve>
                        {
                            Line.CreateBound(xMin, yMin),
                            Line.CreateBound(yMin, xyMin),
                            Line.CreateBound(xyMin, zMin),
                            Line.CreateBound(zMin, xMin)
                        }.GetSolid(itemD, depth);
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex);
            }

            return solid;
        }

        private static Solid? GetRoundSolid(IInsert item, 
                                            Transform transform,
                                            bool includeOffsets)
        {
            Solid? solid = null;
            try
            {
                SizeVectors vectors = item.GetVectors();
                XYZ width = transform.OfVector(vectors.W);
                XYZ height = transform.OfVector(vectors.H);
                XYZ depth = transform.OfVector(vectors.L);

                XYZ locationPoint = transform.OfPoint(item.E.GetLocationPointPoint());

                // Only CutOffset widens the radius here. The additional side offsets and the depth
                // and face offsets are not applied, and the extrusion uses the raw Depth.
                double itemR = item.Dimensions.GetDiameter() / 2 +
                               (includeOffsets ? item.Dimensions.CutOffset : 0);

                // The circle is built from two half arcs, 0 to π and π to 2π, both in the plane of
                // the width and height vectors, which together close the profile loop.
                Arc arc1 = Arc.Create(locationPoint,
                                      itemR,
                                      0,
                                      Math.PI,
                                      width,
                                      height);

                Arc arc2 = Arc.Create(locationPoint,
                                      itemR,
                                      Math.PI,
                                      2 * Math.PI,
                                      width,
                                      height);

                solid = new List<Curve> { arc1, arc2 }.GetSolid(item.Dimensions.Depth, depth);
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex);
            }

            return solid;
        }

        /// <summary>
        /// This is a plain type test, true only when the element implements IInsert.
        /// </summary>
        public static bool ItemIsInsert(this IBimElement item)
        {
            return item is IInsert;
        }
    }
}
