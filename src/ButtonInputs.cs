/// <summary>
/// Player input actions, with NoInput as the zero default value.
/// </summary>
public enum ButtonInputs
{
    NoInput = 0,
    SteerLeft,
    SteerRight,
    Throttle,
    Brake,
    FireMain,
    FireTorpedo,
    Repair,
    Airstrike,
    Space
}
