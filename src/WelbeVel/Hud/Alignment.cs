/*
 * Sides a HUD element can align to, with None as the default value.
 */
namespace WelbeVel.Hud
{
    public enum Alignment
    {
        None,
        Top,
        Bottem,
        Left,
        Right
    }
}
