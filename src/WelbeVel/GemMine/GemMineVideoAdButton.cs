using WelbeVel.Ads;

namespace WelbeVel.GemMine
{
    /// <summary>
    /// The gem mine's video button (GemMineRewards.VideoAdButton): each watched video takes a free slot and gives a
    /// free card, the next locked reward unlocked.
    /// </summary>
    public class GemMineVideoAdButton : VideoAdButton
    {
        public GemMineRewards GemMineRewards;

        protected override void GetReward()
        {
            GemMineRewards.UnlockNextReward();
        }
    }
}
