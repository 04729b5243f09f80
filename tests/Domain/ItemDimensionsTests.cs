using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using Xunit;

namespace FenteTia.CutOpening.Tests.Domain
{
    public class ItemDimensionsTests
    {
        [Fact]
        public void SizesAsParameterAreTheFixedOnesOtherwiseTheMeasuredOnes()
        {
            var dims = new ItemDimensions { Width = 1, Height = 2, Diameter = 3, WidthConst = 10, HeightConst = 20, DiameterConst = 30 };

            dims.DimensionsType = OpeningSizeType.AsParameter;
            Assert.Equal((10d, 20d, 30d), (dims.GetWidth(), dims.GetHeight(), dims.GetDiameter()));

            dims.DimensionsType = default;
            Assert.Equal((1d, 2d, 3d), (dims.GetWidth(), dims.GetHeight(), dims.GetDiameter()));
        }
    }
}
