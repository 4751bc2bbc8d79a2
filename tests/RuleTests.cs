/*
 * Checks single rules by setting fields and calling methods directly: the ad cooldown, star
 * thresholds, removal of more lines than exist, mode-bound saved games and the choice of block
 * sprite.
 */
using Xunit;

/// <summary>
/// The rules that the jobs rest on, where a job's test does not reach them.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void AdCooldownRefusesUntilTheLimitIsPassed()
    {
        AdsManager ads = Find<AdsManager>();
        Assert.True(ads.isCanShowAds());
        Run("press Play", "press AdBall");
        // Setting lastTimeUseAds directly replaces a wait: 30 is refused and 30.5 allowed, so the
        // limit lies between them.
        ads.lastTimeUseAds = 30;
        Assert.False(ads.isCanShowAds());
        ads.lastTimeUseAds = 30.5f;
        Assert.True(ads.isCanShowAds());
    }

    [Fact]
    public void StarsFollowTheShareOfTheLevelPointsScored()
    {
        PlayLevel(2);
        BlockManager board = Find<BlockManager>();
        int[] stars = new int[7];
        // Score is set directly, since GetStarFinishLevel reads it from the board.
        for (board.score = 0; board.score <= 6; board.score++)
        {
            stars[board.score] = board.GetStarFinishLevel();
        }
        Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 3 }, stars);
    }

    [Fact]
    public void RemovingMoreLinesThanTheBoardHoldsClearsIt()
    {
        Run("press Play");
        Turn();
        Find<BlockManager>().RemoveLastLines(3);
        Assert.Empty(Board);
        Assert.True(Find<BlockManager>().isClearAllBlock());
    }

    [Fact]
    public void SavedGameOfAnotherModeIsNotRestored()
    {
        Run("press Play");
        Turn();
        Run("press Pause", "press Home", "press Levels", "press Level1");
        Assert.Equal(new[] { 1, -1, 1 }, Board[0].ConvertAll(item => Point(item)));
        Assert.True(SaveData.isHaveSaveLevel());
    }

    [Fact]
    public void BlockSpriteIsTheLargestPointNotAboveElseTheFirst()
    {
        Run("press Play");
        BlockManager board = Find<BlockManager>();
        // 0 is below every threshold and falls back to the first sprite; 120 takes block50, the
        // largest threshold not above it.
        Assert.Equal(new[] { "block1", "block1", "block10", "block10", "block50" },
            System.Array.ConvertAll(new[] { 0, 9, 10, 49, 120 }, point => board.GetSpriteByPoint(point).name));
    }
}
