namespace FenteTia.CutOpening.Domain.Enums;

/// <summary>
/// Shape of an opening, or of the section of the cutting element it is made for: rectangular or round. The callers
/// name the two shapes in several spellings; each spelling is the same value.
/// </summary>
public enum OpeningShape
{
    Rectangle = 0,
    Rectangular = Rectangle,
    Rect = Rectangle,
    Rectangual = Rectangle,
    Rectanguler = Rectangle,
    RECTANGLE = Rectangle,
    rectangle = Rectangle,
    RectangularShape = Rectangle,
    Square = Rectangle,
    Quad = Rectangle,
    Box = Rectangle,
    RectangularOrSquare = Rectangle,
    Round = 1,
    Circle = Round,
    Circular = Round,
    RoundShape = Round,
    round = Round,
    CircularOrSquare = Round,
    CircleOrRectFamily = Round,
    Combined = 2,
    Joined = 3
}
