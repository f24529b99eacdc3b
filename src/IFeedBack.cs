using UnityEngine;

/// <summary>
/// A flying feedback icon: where it flies to, the amount it carries and its speed.
/// </summary>
public interface IFeedBack
{
    Vector3 EndPosition { get; set; }
    ulong Amount { get; set; }
    int Speed { get; set; }
}
