public enum FactionType
{
    None = 0, //Used so factionTargetType does not use any faction
    All,  // Just used for us to know if we want to target all objects when thinking in terms of enemies and allies.
    Allies,  // This can ONLY be used for the player
    Axis  // This can ONLY be used for the player
}
