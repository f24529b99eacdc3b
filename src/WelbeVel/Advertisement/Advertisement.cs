namespace WelbeVel.Advertisement
{
}
