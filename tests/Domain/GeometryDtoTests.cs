using Autodesk.Revit.DB;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.DataStructures.HostDatum;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.ElementUtils;
using FenteTia.GeometryAnalyzer.Models;
using FenteTia.GeometryAnalyzer.ValueObjects;
using Xunit;

namespace FenteTia.CutOpening.Tests.Domain
{
    public class GeometryDtoTests
    {
        private static PositionInformationDto Position(XYZ start, XYZ end, XYZ w) =>
            PositionInformationDto.Create(new CurveBasedCutterSizeInformation
            {
                Lc = Line.CreateBound(start, end),
                Vectors = new SizeVectors(w, XYZ.BasisZ, XYZ.BasisX),
                BoundingOutline = new Outline(start, end)
            });

        [Fact]
        public void PositionOfCurveBasedCutterKeepsItsCurveAndNoPoint()
        {
            var dto = Position(XYZ.Zero, new XYZ(5, 0, 0), XYZ.BasisY);

            Assert.NotNull(dto.LocationCurve);
            Assert.Null(dto.LocationPoint);
            Assert.Null(PositionInformationDto.Create(new InvalidCutterSizeInformation()).Vectors);
        }

        [Fact]
        public void PositionsCompareCurvesInAnyDirectionAndVectorsAsAsked()
        {
            var a = Position(XYZ.Zero, new XYZ(5, 0, 0), XYZ.BasisY);
            var reversed = Position(new XYZ(5, 0, 0), XYZ.Zero, XYZ.BasisY.Negate());
            var moved = Position(new XYZ(0, 1, 0), new XYZ(5, 1, 0), XYZ.BasisY);

            Assert.True(a.AreEqual(reversed, checkVectorsInAnyDir: true));
            Assert.False(a.AreEqual(reversed, checkVectorsInAnyDir: false));
            Assert.False(a.AreEqual(moved, true));
        }

        [Fact]
        public void PlanarHostBoundsComeFromItsFacesAndCurvedFaceMakesItInvalid()
        {
            var datum = new PlanarHostObjectDatumInfo
            {
                ExteriorFaces = { new FaceInfo(new PlanarFace(new XYZ(0, 0.5, 0), XYZ.BasisY)) },
                InteriorFaces = { new FaceInfo(new PlanarFace(new XYZ(0, -0.5, 0), XYZ.BasisY.Negate())) },
                Vectors = FrameVectorBase.Create(XYZ.BasisY.Negate(), XYZ.BasisX, XYZ.BasisZ)
            };

            Assert.Equal(2, datum.Faces.Count);
            Assert.Equal(1, datum.Bp.Thickness, 9);
            Assert.True(datum.IsValid());
            Assert.Empty(datum.GetLayerFaces(LayerType.Top));

            datum.InteriorFaces.Add(new FaceInfo(new CylindricalFace(XYZ.Zero, XYZ.BasisZ, 1)));
            Assert.Equal(3, datum.Faces.Count);
            Assert.False(datum.IsValid());
        }
    }
}
