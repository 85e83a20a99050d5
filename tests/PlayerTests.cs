/*
 * Checks player movement, sprites, jumping, pickup and the death-and-respawn cycle through the
 * scene text and component state, mostly steering player 1 after StartGame.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PlayerTests
{
    [Fact]
    public void EachPlayerMovesOnItsOwnKeysWithItsSpriteAndJumpsOnlyFromTheGround()
    {
        StartGame();
        CharacterControl one = Player(1);
        SpriteRenderer sprite = one.GetComponent<SpriteRenderer>();
        Assert.Same(one.normalSprite, sprite.sprite);
        Line("W 0.3");
        Assert.Same(one.jumpingSprite, sprite.sprite);
        float top = one.transform.position.y;
        Line("W 0.1");
        // Samples the height every 0.02 seconds for 1.4 seconds so the peak is caught; it must lie
        // between 3.2 and 3.5, with the normal sprite back after landing.
        for (int frame = 0; frame < 70; frame++)
        {
            Line("0.02");
            top = Math.Max(top, one.transform.position.y);
        }
        Assert.InRange(top, 3.2f, 3.5f);
        Assert.Same(one.normalSprite, sprite.sprite);

        // A second of A moves player 1 from -3.0 to -5.9 and flips its sprite; RightArrow then
        // moves only player 2, from 3.0 to 5.9.
        Assert.Contains("Player 1 (-5.9, 0.9) | Player 2 (3.0, 0.9)", Line("A 1"));
        Assert.True(sprite.flipX);
        Assert.Contains("Player 1 (-6.0, 0.9) | Player 2 (5.9, 0.9)", Line("RightArrow 1"));
        Line("A 1");
        Assert.True(one.carryingTotemPart);
        Assert.Same(one.loadedSprite, sprite.sprite);
        Line("D 0.1");
        Assert.False(sprite.flipX);
    }

    [Fact]
    public void ATrapKillsDropsThePartAndThePlayerRespawnsFadedAfterItsTimer()
    {
        StartGame();
        CharacterControl one = Player(1);
        SpriteRenderer sprite = one.GetComponent<SpriteRenderer>();
        Line("A 2");
        // Waits for a projectile one to three units left of player 1, then a short jump puts the
        // player in its path.
        Assert.True(Until(() => All<ProjectileScript>().Any(p => p.transform.position.x > one.transform.position.x - 3 && p.transform.position.x < one.transform.position.x - 1), 5));
        Line("W 0.02");
        Assert.True(Until(() => Playing(one, "death"), 1));
        float died = Time.time;
        DeathMarker marker = All<DeathMarker>().Single();
        Assert.InRange(marker.transform.position.y, 1f, 3f);
        Assert.False(one.carryingTotemPart);
        // On death the part goes back to x = -9 and the player is parked invisible at spawn (-3,
        // 1), where A does not move it.
        Assert.Single(All<Pickups>(), p => p.transform.position.x == -9f);
        Assert.Equal(new Vector2(-3f, 1f), (Vector2)one.transform.position);
        Assert.Equal(0f, sprite.color.a);
        Line("A 0.3");
        Assert.Equal(new Vector2(-3f, 1f), (Vector2)one.transform.position);
        Assert.False(marker.deathAnimation);
        Assert.True(Until(() => marker.GetComponent<Rigidbody2D>() == null, 2));
        Assert.Equal(0.25f, marker.transform.position.y, 2);

        // Respawn shows the player at alpha 0.2 and fades it to 1; the time since death must match
        // respawnTimer to one decimal place.
        Assert.True(Until(() => Playing(one, "respawn"), 4));
        Assert.Equal(0.2f, sprite.color.a);
        Assert.True(Until(() => sprite.color.a == 1f, 2));
        Assert.Equal(one.respawnTimer, Time.time - died, 1);
        Assert.Contains("Player 1 (-5.9, 0.9)", Line("A 1"));
    }
}
