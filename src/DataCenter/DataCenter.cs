namespace DataCenter
{
}
