/// <summary>
/// The two kinds of throttle input; Paddels is the default value.
/// </summary>
public enum ThrottleType
{
    Paddels,
    Joystick
}
