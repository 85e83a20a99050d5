/*
 * Checks that powerups fill each side up to GameManager's per-side limit and that each kind player
 * 1 picks up acts on player 2's side, while player 2 holds its part so a drop shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PowerupTests
{
    /// <summary>
    /// Powerups left of x = 0, the half player 1 walks.
    /// </summary>
    static PowerupBase[] OnPlayer1Side()
    {
        return All<PowerupBase>().Where(p => p.transform.position.x < 0).ToArray();
    }

    [Fact]
    public void PowerupsSpawnUpToTheMostPerSideAndEachHitsTheOtherPlayer()
    {
        StartGame();
        GameManager gm = All<GameManager>().Single();
        CharacterControl two = Player(2);
        Line("RightArrow 2");
        Line("LeftArrow 0.33");
        Assert.True(two.carryingTotemPart);
        Line("25");
        Assert.Equal(gm.maxPowerupsPerPerson, OnPlayer1Side().Length);
        Assert.Equal(gm.maxPowerupsPerPerson, All<PowerupBase>().Length - OnPlayer1Side().Length);

        HashSet<string> seen = new HashSet<string>();
        // Each round player 1 sweeps left then right for 1.7 seconds each; a powerup seen on its
        // side that then tests false as a Unity object counts as picked up, and rounds go on, at
        // most 40, until all three kinds are seen.
        for (int round = 0; round < 40 && seen.Count < 3; round++)
        {
            Assert.True(Until(() => OnPlayer1Side().Any(), 12));
            HashSet<PowerupBase> met = new HashSet<PowerupBase>();
            foreach (string keys in new[] { "A", "D" })
            {
                for (int frame = 0; frame < 85; frame++)
                {
                    met.UnionWith(OnPlayer1Side());
                    Line(keys + " 0.02");
                }
            }
            string[] kinds = met.Where(p => !p).Select(p => p.GetType().Name).ToArray();
            seen.UnionWith(kinds);
            Assert.Equal(OnPlayer1Side().Length, (int)gm.powerupsSpawned.x);
            // Each effect must be in force exactly when its kind was picked this round, so effects
            // from earlier rounds are expected to have ended.
            Assert.Equal(kinds.Contains("SpikePowerup"), All<SpikesTrap>().Where(s => s.gameObject.CompareTag("Player2")).All(s => s.GetComponent<Collider2D>().enabled));
            InternalWalkable wall = All<InternalWalkable>().Single(w => w.gameObject.CompareTag("Player2"));
            bool walled = !kinds.Contains("DisableWalkablePowerup");
            Assert.Equal(walled, wall.GetComponent<Collider2D>().enabled);
            Assert.Equal(walled ? 1f : 0.2f, wall.GetComponent<SpriteRenderer>().color.a);
            Assert.Equal(walled, gm.p2additionalColliders.activeSelf);
            bool dropped = kinds.Contains("DropTotemPowerup");
            Assert.Equal(!dropped, two.carryingTotemPart);
            Assert.Equal(dropped ? 1 : 0, All<Pickups>().Count(p => p.transform.position.x > 0));
            // Player 2 walks right and back to take its part again before the next round.
            Line("RightArrow 0.33");
            Line("LeftArrow 0.33");
            Assert.True(two.carryingTotemPart);
            Line("5");
        }
        Assert.Equal(3, seen.Count);
    }
}
