/// <summary>
/// Tank models named by nation; German_PanzerIV is the default value.
/// </summary>
public enum TankType
{
    German_PanzerIV,
    German_Panther,
    UK_Crocodile
}
