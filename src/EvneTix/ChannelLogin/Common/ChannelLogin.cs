namespace EvneTix.ChannelLogin.Common
{
}
