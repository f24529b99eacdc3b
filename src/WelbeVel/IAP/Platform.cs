/*
 * Store platforms, with Android as the default value.
 */
namespace WelbeVel.IAP
{
    public enum Platform { Android, Iphone, windowsPhone }
}
