/*
 * Stores an opening's sizes, offsets and sizing mode; the three getters use DimensionsType to pick
 * which stored size applies.
 */
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.Domain.DTO;

public  class ItemDimensions
{
    public OpeningSizeType DimensionsType { get; set; }
    public double Height { get; set; }
    public double Width { get; set; }
    public double Diameter { get; set; }
    public double HeightConst { get; set; }
    public double WidthConst { get; set; }
    public double DiameterConst { get; set; }
    public double Depth { get; set; }
    public double CutOffset { get; set; }
    public double AdditionalTopCutOffset { get; set; }
    public double AdditionalBottomCutOffset { get; set; }
    public double AdditionalLeftCutOffset { get; set; }
    public double AdditionalRightCutOffset { get; set; }
    public double AdditionalRadiusCutOffset { get; set; }
    public double DepthOffset { get; set; }
    public double FaceOffset { get; set; }

    /// <summary>
    /// When DimensionsType is AsParameter the constant wins, and any other mode returns Width.
    /// Example: with WidthConst 0.5 and Width 0.3, AsParameter gives 0.5 and any other mode gives
    /// 0.3.
    /// </summary>
    public double GetWidth()
    {
        return DimensionsType == OpeningSizeType.AsParameter ? WidthConst : Width;
    }

    /// <summary>
    /// Follows the same rule as GetWidth, and GetDiameter below does too.
    /// </summary>
    public double GetHeight()
    {
        return DimensionsType == OpeningSizeType.AsParameter ? HeightConst : Height;
    }

    public double GetDiameter()
    {
        return DimensionsType == OpeningSizeType.AsParameter ? DiameterConst : Diameter;
    }
}
