/*
 * Plays a full win for player 1 to check the totem stack, the deposit effects, the laser that
 * destroys player 2's totem and the freeze that follows.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class TotemTests
{
    [Fact]
    public void DepositsStackTheTotemAndTheFifthFiresTheLaserAndWins()
    {
        StartGame();
        GameManager gm = All<GameManager>().Single();
        CharacterControl one = Player(1);
        Line("RightArrow 2");
        Assert.Contains("score 0-1", Line("LeftArrow 2.5"));
        // Player 1 is not carrying yet, so reaching the middle plays no deposit sound.
        Assert.Contains("score 0-1 | Player 1 (-0.9, 0.9)", Line("D 1"));
        Assert.False(Playing(one, "deposit"));

        Deposit();
        Assert.True(Playing(one, "deposit"));
        Assert.True(gm.camShake.shake > 0);
        Assert.Equal(new Vector2(-1.5f, 0.5f), (Vector2)gm.totemPlayer1.totemBases.Single().position);
        Assert.Single(All<Pickups>(), p => p.transform.position.x == -9f && p.gameObject.name == "totem part 1");
        for (int score = 2; score <= 5; score++)
        {
            Deposit();
        }
        LineRenderer laser = All<LineRenderer>().Single(l => l.gameObject.name == "totem top");
        // 4.2 seconds after the fifth deposit the laser runs from (-1.5, 4.8) to player 2's totem
        // at (1.5, 0) and the music stops.
        Assert.Contains("score 5-1 | Player 1 (-0.9, 0.9) | Player 2 (1.5, 0.9) | totems 4-1 | music off", Line("4.2"));
        Assert.True(laser.enabled);
        Assert.Equal(new Vector3(-1.5f, 4.8f, 0f), laser.GetPosition(0));
        Assert.Equal(new Vector3(1.5f, 0f, 0f), laser.GetPosition(1));
        Assert.Equal(1f, laser.transform.GetChild(0).GetComponent<SpriteRenderer>().color.a, 1);
        Assert.Contains("totems 4-0", Line("0.4"));
        Assert.False(laser.enabled);
        Assert.True(gm.totemPlayer2.explosion.activeSelf);
        // Once player 2's totem is gone keys move neither player; game over follows 4.1 seconds
        // later, with projectiles removed and spikes held still for 20 seconds.
        Assert.Contains("Player 1 (-0.9, 0.9) | Player 2 (1.5, 0.9) | totems 4-0 | music off", Line("A RightArrow 0.9"));
        Assert.Contains("music end", Line("1"));
        Assert.Contains("[game over \"Player 1 wins!!!\"] score 5-1", Line("3.1"));
        Assert.Empty(All<ProjectileScript>());
        bool[] spikes = All<SpikesTrap>().Select(s => s.GetComponent<Collider2D>().enabled).ToArray();
        Line("20");
        Assert.Equal(spikes, All<SpikesTrap>().Select(s => s.GetComponent<Collider2D>().enabled));
    }
}
