namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Shape of an opening, or of the section of the cutting element it is made for.
/// </summary>
public enum OpeningShape
{
    Rectangle = 0,
    Rectangular,
    Rect,
    Rectangual,
    Rectanguler,
    RECTANGLE,
    rectangle,
    RectangularShape,
    Square,
    Quad,
    Box,
    Round,
    Circle,
    Circular,
    RoundShape,
    round,
    RectangularOrSquare,
    CircularOrSquare,
    CircleOrRectFamily,
    Combined,
    Joined
}
