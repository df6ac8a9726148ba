/*
 * xUnit checks of the dialogue flow: each test drives a GameScene through the same typed commands
 * and frame waits the start uses, then asserts on the three panels' active flags, the dialogue
 * text and portrait alphas, the interaction count, the dialogue animator's parameters and the
 * active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DialogueTests
{
    /// <summary>
    /// Active flags of panels 0, 1 and 2 in that order, so a test can compare all three against one
    /// expected array.
    /// </summary>
    static bool[] Panels(GameScene scene) => System.Array.ConvertAll(scene.panels, p => p.activeSelf);

    // The decision state's dialogue has run on the same DialogueManager first.
    [Fact]
    public void ZoneDialogue_StartsWhenThePlayerEnters_RMovesOn_ThenTheChoiceShows()
    {
        var scene = Play.Start();
        scene.ToStop(6);
        Assert.Equal(1, scene.interactions.InteraccionesTotales);
        Assert.Equal(new[] { true, false, false }, Panels(scene));
        Assert.Equal(("elder", 1f, "hero", 0.5f), (scene.talkLeft.sprite.name, scene.talkLeft.color.a, scene.talkRight.sprite.name, scene.talkRight.color.a));

        scene.Command("r");
        Assert.Equal("I", scene.talkText.text);
        // Talk alternates sides, so the second phrase belongs to the hero on the right: the right
        // portrait goes to full alpha and the elder's drops to 0.5.
        Assert.Equal((0.5f, 1f), (scene.talkLeft.color.a, scene.talkRight.color.a));
        scene.Wait(0.5f); // a character each 0.05 s, waited out in whole frames
        Assert.InRange(scene.talkText.text.Length, 9, 11);
        scene.Command("r");
        Assert.Equal("T", scene.talkText.text);
        Assert.Equal((1f, 0.5f), (scene.talkLeft.color.a, scene.talkRight.color.a));
        scene.Command("r");
        // With Election true, the end of the talk shows panel 1 as well and keeps panel 0.
        Assert.Equal(new[] { true, true, false }, Panels(scene));
    }

    [Fact]
    public void ZoneDialogue_WithElectionFalseHidesPanel0AtTheEnd()
    {
        var scene = Play.Start();
        scene.zone.dialogoinINteract.Election = false;
        scene.ToStop(6);
        for (int i = 0; i < 3; i++) scene.Command("r");
        Assert.Equal(new[] { false, false, false }, Panels(scene));
    }

    [Fact]
    public void ZoneDialogue_MovesOnAfter15sWithoutR()
    {
        var scene = Play.Start();
        scene.ToStop(6);
        // 14 s is 700 frames with no key pressed; the first phrase is still fully shown, and one
        // more second moves on to the second phrase.
        scene.Wait(14);
        Assert.Equal("You came all this way.", scene.talkText.text);
        scene.Wait(1);
        Assert.StartsWith("I", scene.talkText.text);
    }

    [Fact]
    public void Zone_CountsEntryAndExit_EnteringAgainDoesNotRestartTheDialogue()
    {
        var scene = Play.Start();
        scene.ToStop(6);
        scene.Command("r");
        // x = 30 is far outside the zone, which spans x from 12.75 to 15.25, so this frame sends
        // the exit and the count reaches 2.
        scene.player.transform.position = new Vector3(30, 0, 0);
        scene.Wait(GameScene.Step);
        Assert.Equal(2, scene.interactions.InteraccionesTotales);
        scene.Wait(2);
        // Back at x = 14 the player is inside the zone again, yet the count stays 2 and the talk
        // keeps its place on the second phrase.
        scene.player.transform.position = new Vector3(14, 0, 0);
        scene.Wait(GameScene.Step);
        Assert.Equal(2, scene.interactions.InteraccionesTotales);
        Assert.Equal("I followed the music.", scene.talkText.text);
    }

    [Fact]
    public void Answer_HidesPanels0And1AndShowsTheFinalTextAndSprite()
    {
        var scene = Play.Start();
        // Click passes "2" as the int 2, which selects the second final text and sprite.
        scene.Command("Dialogue ChooseAwnser 2");
        Assert.Equal(new[] { false, false, true }, Panels(scene));
        Assert.Equal("The elder lets you go.", scene.finalText.text);
        Assert.Equal("alone", scene.finalImage.sprite.name);
    }

    [Fact]
    public void DecisionState_ClearsItsParametersAndStartsItsDialogue_ChooseELectionOnlyOnceTheTalkIsFinished()
    {
        var scene = GameScene.Build();
        scene.dialogueAnimator.SetInteger("DescicionNumber", 5);
        scene.dialogueAnimator.SetBool("GoNextStateNoDescicion", true);
        // The parameters are set before the first frame; on that frame the decision state's
        // OnStateEnter clears them and starts the oracle's dialogue, whose first character is the
        // "C".
        scene.Wait(GameScene.Step);
        Assert.Equal(0, scene.dialogueAnimator.GetInteger("DescicionNumber"));
        Assert.False(scene.dialogueAnimator.GetBool("GoNextStateNoDescicion"));
        Assert.Equal("C", scene.talkText.text);
        Assert.Equal(("oracle", 1f), (scene.talkLeft.sprite.name, scene.talkLeft.color.a));

        scene.Command("Dialogue ChooseELection 2");
        Assert.Equal(2, scene.dialogueAnimator.GetInteger("DescicionNumber"));
        // With FinishTalk false, the next ChooseELection leaves DescicionNumber at 2.
        GameScene.Serialize(scene.sistemTalk, ("FinishTalk", false));
        scene.Command("Dialogue ChooseELection 3");
        Assert.Equal(2, scene.dialogueAnimator.GetInteger("DescicionNumber"));
    }

    [Fact]
    public void SceneButtons_HideTheirObjectsAtStartAndLoadABuildIndex()
    {
        var scene = GameScene.Build();
        // Before the first frame no Start has run, so all three panels are still active.
        Assert.Equal(new[] { true, true, true }, Panels(scene));
        scene.Wait(GameScene.Step);
        Assert.Equal(new[] { false, false, false }, Panels(scene));
        scene.Command("Buttons CargarEscena 1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // LoadScene unloads every object at once, so what instancia holds from this scene is
        // destroyed and compares equal to null through Object's operator.
        Assert.True(DialogueManager.instancia == null);
    }
}
