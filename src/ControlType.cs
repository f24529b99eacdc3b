/// <summary>
/// Player control scheme: tilt or touch.
/// </summary>
public enum ControlType
{
    Tilt,
    Touch
}
