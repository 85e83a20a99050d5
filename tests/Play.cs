/*
 * Runs the game through the Example text harness for the tests: each call sends one line of keys
 * and seconds and returns the scene text it prints. StartGame skips the intro, presses StartGame
 * and waits out the countdown, so later steps assume the players already respond to keys. Until
 * steps in 0.02-second frames, and Deposit and WinAsPlayer1 build on it to score for player 1.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string Line(string line)
    {
        return Example.Play(line);
    }

    public static T[] All<T>() where T : Object
    {
        return (T[])Object.FindObjectsOfType(typeof(T));
    }

    public static CharacterControl Player(int n)
    {
        return All<CharacterControl>().Single(p => p.thisName == "Player " + n);
    }

    public static void StartGame()
    {
        Example.Start();
        Line("9.1");
        Line("StartGame");
        Line("4");
    }

    /// <summary>
    /// The step budget is seconds divided by Time.deltaTime, but each step sends 0.02 seconds; the
    /// result is a final check of done.
    /// </summary>
    public static bool Until(Func<bool> done, float seconds, string keys = "")
    {
        for (int frame = 0; frame < seconds / Time.deltaTime && !done(); frame++)
        {
            Line(keys + " 0.02");
        }
        return done();
    }

    public static bool Playing(CharacterControl player, string clip)
    {
        return player.charSounds.isPlaying && player.charSounds.clip.name == clip;
    }

    public static void Deposit()
    {
        GameManager gm = All<GameManager>().Single();
        CharacterControl one = Player(1);
        int score = gm.scores[0];
        Assert.True(Until(() => one.carryingTotemPart, 3, "A"));
        Assert.True(Until(() => gm.scores[0] > score, 3, "D"));
    }

    public static void WinAsPlayer1()
    {
        for (int score = 0; score < 5; score++)
        {
            Deposit();
        }
        Line("10");
    }
}
