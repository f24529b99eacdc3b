namespace WelbeVel.GamerServices.DailyReward
{
    /// <summary>
    /// A login-streak card: Unlocked once claimed, Current while it can be claimed, Locked before its day.
    /// </summary>
    public enum RewardState { Unlocked, Current, Locked }
}
