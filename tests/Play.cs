using System;
using UnityEngine;
using Xunit;

// Unity's state is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What a player does in the example's scene, for the tests.</summary>
static class Play
{
    /// <summary>A freshly built scene after its first frame.</summary>
    public static GameScene Start()
    {
        var scene = GameScene.Build();
        scene.Wait(GameScene.Step);
        return scene;
    }

    public static void Until(this GameScene scene, Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 5000, "timed out");
            scene.Wait(GameScene.Step);
        }
    }

    /// <summary>Presses E on every frame until the stop's choice panel is on.</summary>
    public static void TalkThrough(this GameScene scene) =>
        scene.Until(() => { scene.Command("e"); return scene.button_CanvasGroup.alpha == 1 || scene.buttonsCanvasGroup.alpha == 1; });

    /// <summary>Talks through each stop before, clicking option 2, and arrives at stop (from 0).</summary>
    public static void ToStop(this GameScene scene, int stop)
    {
        for (int i = 0; i <= stop; i++)
        {
            scene.Until(() => scene.music.AumentarIdInstrumento == i + 1);
            if (i == stop) return;
            scene.TalkThrough();
            scene.Command("Canvas MarkOption 2");
        }
    }
}
