/*
 * Checks the bird's flight and the laser that follows it, the glow's scale pulse and the camera's
 * return after a deposit's shake.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class SceneEffectTests
{
    [Fact]
    public void TheBirdCrossesTheLaserFollowsItTheGlowPulsesAndTheCameraRestsAfterAShake()
    {
        StartGame();
        Transform bird = All<BirdManagement>().Single().transform;
        LineRenderer laser = All<LaserFire>().Single().GetComponent<LineRenderer>();
        Transform glow = All<PulseScale>().First().transform;
        Transform camera = All<CamShake>().Single().transform;
        float smallest = 1f, largest = 1f;
        Assert.True(Until(() => bird.position.x > -15.8f && bird.position.x < -15f, 40));
        float x = bird.position.x;
        Assert.InRange(bird.position.y, 5f, 8f);
        // One second later the bird must be 2 to 6 units further right, and the laser must run
        // from (0, 11, 0) to it.
        Line("1");
        Assert.InRange(bird.position.x - x, 2f, 6f);
        Assert.Equal(new Vector3(0f, 11f, 0f), laser.GetPosition(0));
        Assert.Equal(bird.position, laser.GetPosition(1));
        Assert.True(Until(() => bird.position.x < x, 17));
        // Two seconds of samples catch the glow's smallest scale at 0.44 to 0.5 and largest at 2
        // to 2.06.
        for (int frame = 0; frame < 100; frame++)
        {
            Line("0.02");
            smallest = Math.Min(smallest, glow.localScale.x);
            largest = Math.Max(largest, glow.localScale.x);
        }
        Assert.InRange(smallest, 0.44f, 0.5f);
        Assert.InRange(largest, 2f, 2.06f);

        Deposit();
        Assert.NotEqual(new Vector3(0f, 4f, 0f), camera.position);
        Line("0.7");
        Assert.Equal(new Vector3(0f, 4f, 0f), camera.position);
    }
}
