/*
 * What a HUD element hides: nothing, its icon or its unit text.
 */
namespace WelbeVel.Hud
{
    public enum HideType
    {
        None,
        HideIcon,
        HideUnitText
    }
}
