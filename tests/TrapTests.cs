/*
 * Checks the projectile traps, the trap doors over the pit and the random spikes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class TrapTests
{
    [Fact]
    public void ProjectilesFireOnceTheGameRunsAndFlyUntilTheyStayStill()
    {
        Example.Start();
        Line("9.1");
        Line("StartGame");
        // No shot in the first 3.9 seconds after StartGame but one within the next 4.2, so firing
        // starts only after about four seconds.
        Assert.False(Until(() => All<ProjectileScript>().Any(), 3.9f));
        Assert.True(Until(() => All<ProjectileScript>().Any(), 4.2f));
        ProjectileScript shot = All<ProjectileScript>().First();
        float side = Math.Sign(shot.transform.position.x), fired = Time.time;
        Assert.True(All<ProjectileTrap>().Single(t => Math.Sign(t.transform.position.x) == side).fireSound.isPlaying);
        Line("0.02");
        // side is the sign of the shot's x, so the shot must fly toward the middle at its speed.
        Assert.Equal(-side * shot.speed, shot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(Until(() => !shot, 3));
        // It stops 0.65 units from the middle on its side and is gone 1.3 to 1.5 seconds plus
        // staticDespawnTime after firing, leaving an impact object.
        Assert.Equal(0.65f, side * shot.transform.position.x, 2);
        Assert.InRange(Time.time - fired, 1.3f + shot.staticDespawnTime, 1.5f + shot.staticDespawnTime);
        Assert.Contains(All<Transform>(), t => t.gameObject.name == "impact");
    }

    [Fact]
    public void TrapDoorsDropAPlayerIntoThePitWhichKillsOnlyAFastLandingAndSpikesRiseAtRandom()
    {
        StartGame();
        CharacterControl one = Player(1);
        Collider2D door = All<TrapDoor>().Single(d => d.transform.position.x < 0).GetComponent<Collider2D>();
        Line("A 2");
        // The left door opens and closes once; after 0.6 seconds more of walking left, player 1
        // falls through when it opens again.
        Assert.True(Until(() => !door.enabled, 10));
        Assert.True(Until(() => door.enabled, 10));
        Line("A 0.6");
        Assert.True(Until(() => !door.enabled, 10));
        Assert.True(Until(() => one.transform.position.y < 0.41f, 1));
        // The drop into the pit does not kill; a jump there brings death within two seconds.
        Assert.False(Playing(one, "death"));
        Line("W 0.02");
        Assert.True(Until(() => Playing(one, "death"), 2));

        SpikesTrap[] spikes = All<SpikesTrap>();
        Func<SpikesTrap, bool> up = s => s.GetComponent<Collider2D>().enabled;
        // Some spike must rise within 16 seconds, and no powerupOnly spike may be up at the end.
        Assert.True(Until(() => spikes.Any(up), 16));
        SpikesTrap risen = spikes.First(up);
        Assert.False(risen.powerupOnly);
        Assert.Same(risen.spikesOut, risen.GetComponent<SpriteRenderer>().sprite);
        Assert.True(risen.edgeColliders.activeSelf);
        Assert.True(Until(() => !up(risen), 4));
        Assert.Same(risen.spikesIn, risen.GetComponent<SpriteRenderer>().sprite);
        Assert.DoesNotContain(spikes, s => s.powerupOnly && up(s));
    }
}
