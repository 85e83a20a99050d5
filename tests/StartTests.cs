/*
 * Checks the intro, the countdown and the menu, restart and quit commands through the scene lines
 * Example prints.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class StartTests
{
    [Fact]
    public void IntroShowsEachSplashThenLoadsTheGameMenu()
    {
        Example.Start();
        // Each splash holds three seconds, and the level 1 menu is up by 9.2 seconds.
        Assert.Equal("t=2.90 level 0 [ggj splash]", Line("2.9"));
        Assert.Equal("t=5.90 level 0 [game splash]", Line("3"));
        Assert.Equal("t=8.90 level 0 [instructions]", Line("3"));
        Assert.Equal("t=9.20 level 1 [start, pre-game splash] score 0-0 |  | totems 0-0 | music ambient", Line("0.3"));
    }

    [Fact]
    public void StartGameSpawnsThePlayersAndCountsDownToControlAfterFourSeconds()
    {
        Example.Start();
        Line("9.1");
        string shown = Line("StartGame");
        Assert.Contains("[countdown \"3...\"] score 0-0 | Player 1 (-3.0, 1.0) | Player 2 (3.0, 1.0) | totems 0-0 | music game", shown);
        Assert.Equal(new Color(1f, 0.4f, 0.4f, 1f), Player(1).GetComponent<SpriteRenderer>().color);
        Assert.Equal(new Color(0.4f, 0.4f, 1f, 1f), Player(2).GetComponent<SpriteRenderer>().color);
        Assert.Equal(new[] { -9f, 9f }, All<Pickups>().Select(p => p.transform.position.x).OrderBy(x => x));
        Assert.Contains("[countdown \"2...\"]", Line("1"));
        Assert.Contains("[countdown \"1...\"]", Line("1"));
        Assert.Contains("[countdown \"GO!\"]", Line("1"));
        // At 3.9 seconds after StartGame the keys still do nothing; 0.1 seconds later the
        // countdown text clears, and a second of D and LeftArrow brings the players from -3.0 and
        // 3.0 to -0.9 and 0.9.
        Assert.Contains("Player 1 (-3.0, 0.9) | Player 2 (3.0, 0.9)", Line("D LeftArrow 0.9"));
        Assert.Contains("[] score 0-0 | Player 1 (-3.0, 0.9)", Line("0.1"));
        Assert.Contains("Player 1 (-0.9, 0.9) | Player 2 (0.9, 0.9)", Line("D LeftArrow 1"));
    }

    [Fact]
    public void EscapeOrReloadOnGameOverRestartsAtTheMenuAndQuitGameEnds()
    {
        StartGame();
        Line("A 2");
        // Walking left then right scores one deposit for player 1, which Escape wipes out by
        // returning to the menu.
        Assert.Contains("score 1-0", Line("D 2.5"));
        Assert.Contains("level 1 [start, pre-game splash] score 0-0 |  | totems 0-0", Line("Escape 0.1"));
        // At the menu ReloadLevel prints the KEYS SECONDS prompt instead of a scene line, while
        // after game over it brings back the menu.
        Assert.StartsWith("type KEYS SECONDS", Line("ReloadLevel"));
        Line("StartGame");
        Line("4");
        WinAsPlayer1();
        Assert.Contains("[game over \"Player 1 wins!!!\"] score 5-0", Line("0.1"));
        Assert.Contains("level 1 [start, pre-game splash] score 0-0 |  | totems 0-0", Line("ReloadLevel"));
        Assert.False(Host.quit);
        Line("QuitGame");
        Assert.True(Host.quit);
    }
}
