/*
 * Kinds of daily reward, with Money as the default value.
 */
namespace WelbeVel.GamerServices.DailyReward.Model
{
    public enum RewardType { Money, Gold, Ship1 }
}
