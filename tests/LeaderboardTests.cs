using UnityEngine;
using Xunit;

public class LeaderboardTests
{
    [Fact]
    public void ScoresComeBackBestFirstCappedAndAnEmptyNameKeepsNothing()
    {
        Engine.Reset();
        HighScoreManager.setMaxNoOfRecords(2);
        try
        {
            HighScoreManager.saveHighScore(20, "Al", "Cup");
            HighScoreManager.saveHighScore(40, "Cup");
            HighScoreManager.saveHighScore(30, "Bo", "Cup");
            HighScoreManager.saveHighScore(90, "Zed", "");

            Assert.Equal(new[] { "1. \n2. Bo\n", "40\n30\n" }, HighScoreManager.displayHighScore("Cup"));
            Assert.Equal("40", HighScoreManager.curHighScore("Cup"));
            Assert.Equal(new[] { "", "" }, HighScoreManager.displayHighScore(""));
            Assert.Equal("", HighScoreManager.curHighScore(""));

            HighScoreManager.resetHighScore("Cup");
            Assert.Equal(new[] { "", "" }, HighScoreManager.displayHighScore("Cup"));
            Assert.Empty(PlayerPrefs.values);
        }
        finally
        {
            HighScoreManager.setMaxNoOfRecords(5);
        }
    }
}
