namespace WelbeVel
{
    /// <summary>
    /// State of a generated daily or gem-mine reward; None marks a button that shows no reward yet.
    /// </summary>
    public enum RewardState { Locked, UnLocked, Collected, None }
}
