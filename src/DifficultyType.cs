/// <summary>
/// Difficulty levels; Easy is an alias sharing the value 0 with Normal.
/// </summary>
public enum DifficultyType
{
    Normal = 0,
    Hard,
    Veteran,
    Easy = Normal
}
