/*
 * Exercises two components outside any game scene: a scrolling layer that shifts its renderer's
 * texture offset over time, and a particle player paired with a displayer that moves an image and
 * puts it back. Both are built by hand on new GameObjects after Play.Start.
 */
using UnityEngine;
using Xunit;

public class ComponentsTests
{
    [Fact]
    public void ScrollingLayerScrollsStopsWhenPausedAndFollowsTheMultiplier()
    {
        Play.Start();
        GameObject go = new GameObject("Background");
        Renderer renderer = go.AddComponent<Renderer>();
        ScrollingLayer layer = go.AddComponent<ScrollingLayer>();
        layer.mainRenderer = renderer;
        layer.startingSpeed = 0.5f;
        Play.Run("wait 1");
        // At 0.5 per second, 1 s gives offset 0.5. The offset stays there while paused. With
        // multiplier 2, the next second adds 0.5 × 2 = 1, reaching 1.5.
        Assert.Equal(0.5f, renderer.material.mainTextureOffset.x, 3);
        layer.SetPauseState(true);
        Play.Run("wait 1");
        Assert.Equal(0.5f, renderer.material.mainTextureOffset.x, 3);
        layer.SetPauseState(false);
        layer.UpdateSpeedMultiplier(2);
        Play.Run("wait 1");
        Assert.Equal(1.5f, renderer.material.mainTextureOffset.x, 3);
    }

    [Fact]
    public void ParticlesEmitLoopAndTheDisplayerPutsTheImageBack()
    {
        Play.Start();
        GameObject go = new GameObject("Particles");
        go.SetActive(false);
        ParticlesPlayer player = go.AddComponent<ParticlesPlayer>();
        player.particles = go.AddComponent<ParticleSystem>();
        ParticlesDisplayer displayer = go.AddComponent<ParticlesDisplayer>();
        // The image's position, (10, 20), is set while the object is still inactive, before any
        // move.
        displayer.imageTransform = (RectTransform)new GameObject("Image").transform;
        displayer.imageTransform.position = new Vector3(10, 20);
        go.SetActive(true);
        player.ShowParticles(7);
        Assert.Equal(7, player.particles.particleCount);
        player.StartContinuousEmission();
        Assert.True(player.particles.isPlaying && player.particles.loop);
        player.StopEmission();
        Assert.False(player.particles.isPlaying || player.particles.loop);
        displayer.MoveToPosition(new Vector3(300, 400));
        Assert.Equal(300, displayer.imageTransform.position.x);
        // ResetPosition restores (10, 20), undoing MoveToPosition.
        displayer.ResetPosition();
        Assert.Equal(new Vector3(10, 20), displayer.imageTransform.position);
    }
}
