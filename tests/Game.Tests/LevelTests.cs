using Xunit;

public class LevelTests : GameRun
{
    static void Complete(int mission, int difficulty)
    {
        EventManager.SetMission(mission);
        EventManager.SetDifficulty(difficulty);
        EventManager.MissionComplete();
    }

    [Fact]
    public void FinishingACampaignUnlocksTheNextLevelAndDifficultyAndSavesThem()
    {
        Start();
        EventManager.SetCampain(0);
        for (int mission = 1; mission <= 3; mission++) Complete(mission, 0);

        Restart();
        var levels = LevelManager.Instance;
        Assert.Equal(4, levels.UnlockedLevels);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { levels.GetDifficultyUnlocked(1), levels.GetDifficultyUnlocked(2), levels.GetDifficultyUnlocked(3) });
        Assert.True(LevelManager.IsLevelCompleted(3, 0));
        Assert.False(LevelManager.IsLevelCompleted(3, 1));
    }

    [Fact]
    public void AMiddleLevelUnlocksOnlyTheNextLevelAndOnlyOnce()
    {
        Start();
        EventManager.SetCampain(0);
        Complete(1, 0);
        Complete(1, 1);

        var levels = LevelManager.Instance;
        Assert.Equal(2, levels.UnlockedLevels);
        Assert.Equal(0, levels.GetDifficultyUnlocked(1));
        Assert.True(LevelManager.IsLevelCompleted(1, 1));
    }
}
