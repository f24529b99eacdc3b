namespace WelbeVel.Sound
{
}
