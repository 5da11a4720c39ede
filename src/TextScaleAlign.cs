/// <summary>
/// The corner of each character that TextScale scales about.
/// </summary>
public enum TextScaleAlign
{
    LeftTop,
    RightTop,
    RightBottom,
    LeftBottom
}
