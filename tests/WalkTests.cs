/*
 * Drives the example scene as a player would and checks what the scene shows. Each test builds its
 * own scene with Play.Start, moves time forward with Wait, Until or ToStop, and sends commands
 * such as "e" or "Canvas MarkOption 2". It then reads panel alphas, sprite names, animator states,
 * positions and mixer volumes straight off the GameScene fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WalkTests
{
    [Fact]
    public void Walk_HidesEveryPanelThenWalksToTheNextWaypointWithTheCameraFollowing()
    {
        var scene = Play.Start();
        Assert.Equal(0, scene.dialoguePanel.alpha);
        Assert.Equal(0, scene.button_CanvasGroup.alpha);
        Assert.Equal(0, scene.buttonsCanvasGroup.alpha);
        Assert.Equal(0, scene.lastMessage.alpha);
        Assert.False(scene.credits.activeSelf);

        // Half a second in, the player is still walking toward stop 0 with animator State 0. The
        // camera is compared as formatted strings, so float noise below the printed precision
        // cannot fail the check.
        scene.Wait(0.5f);
        Assert.Equal(0, scene.playerAnimator.GetInteger("State"));
        Assert.InRange(scene.player.transform.position.x, 0.8f, 1.2f);
        Assert.Equal((scene.player.transform.position + new Vector3(0, 1, -10)).ToString(), scene.camera.position.ToString());

        // Arrival is when AumentarIdInstrumento reaches 1. State then switches to 1 and the player
        // stands exactly on x = 2.
        scene.ToStop(0);
        Assert.Equal(1, scene.playerAnimator.GetInteger("State"));
        Assert.Equal(2, scene.player.transform.position.x);
    }

    [Fact]
    public void Stop_FadesThePanelInAndTypesTheRightSideFirst_EWhileTypingDoesNothing()
    {
        var scene = Play.Start();
        scene.ToStop(0);
        // At 0.26 s the panel is roughly half faded in, so the fade takes about half a second.
        scene.Wait(0.26f);
        Assert.InRange(scene.dialoguePanel.alpha, 0.4f, 0.6f);
        Assert.Equal("hero", scene.leftCharacter.sprite.name);
        Assert.Equal("guide0", scene.rightCharacter.sprite.name);

        // At the first typed letter, the speaking side is fully opaque and the other side is
        // dimmed to 0.75.
        scene.Until(() => scene.speechText.text.Length == 1);
        Assert.Equal(1, scene.rightCharacter.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0.75f, scene.leftCharacter.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0.8f, scene.speechText.color.g);
        scene.Wait(0.8f);
        Assert.Equal("You woke up", scene.speechText.text);

        // This E lands while the line is still typing. The typing runs on to the full sentence
        // instead of skipping or advancing.
        scene.Command("e");
        scene.Wait(2);
        Assert.Equal("You woke up at last.", scene.speechText.text);
        // Once the line is complete, E moves to the next line. That line starts on the left, in
        // the conversation's character colour.
        scene.Command("e");
        scene.Wait(GameScene.Step);
        Assert.Equal("W", scene.speechText.text);
        Assert.Equal(scene.conversation.characterColor.ToString(), scene.speechText.color.ToString());
        Assert.Equal(1, scene.leftCharacter.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0.75f, scene.rightCharacter.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void Stop_WithIsRightCharFirstFalseStartsOnTheLeft()
    {
        var scene = Play.Start();
        // ToStop(1) talks through stop 0 and picks option 2 on the way.
        scene.ToStop(1);
        scene.Until(() => scene.speechText.text.Length == 1);
        Assert.Equal("W", scene.speechText.text);
        Assert.Equal(1, scene.leftCharacter.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0.75f, scene.rightCharacter.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void Choice_WaitsForMarkOption_AnOptionOtherThan0And1OnlyReleasesTheStop()
    {
        var scene = Play.Start();
        scene.ToStop(0);
        // TalkThrough returns on the single-choice group; the two-button group stays hidden. The
        // player then stays at x = 2 until an option is marked.
        scene.TalkThrough();
        Assert.Equal(0, scene.buttonsCanvasGroup.alpha);
        scene.Wait(3);
        Assert.Equal(2, scene.player.transform.position.x);

        scene.Command("Canvas MarkOption 2");
        scene.Until(() => scene.dialoguePanel.alpha == 0);
        Assert.Equal((0f, false), (scene.button_CanvasGroup.alpha, scene.button_CanvasGroup.interactable));
        scene.ToStop(1);
        Assert.Equal(4, scene.player.transform.position.x);
        // Stops spaced 2 apart: stop 0 at x = 2, stop 1 at x = 4, so stop 6 at x = 14. Five idle
        // seconds show that option 2 leaves the player unchanged.
        scene.Wait(5);
        Assert.Equal("walker", scene.playerSprite.sprite.name);
        Assert.Equal(1, scene.player.transform.localScale.x);
        Assert.Equal(0, scene.lastMessage.alpha);
    }

    [Theory]
    [InlineData(0, "ending1", false, 1)]
    [InlineData(1, "ending2", true, 2)]
    public void Ending_TheLastChoiceChangesThePlayerAndShowsItsPhrase5sLater(int option, string sprite, bool animatorOn, int state)
    {
        var scene = Play.Start();
        scene.ToStop(6);
        scene.TalkThrough();
        Assert.Equal(0, scene.button_CanvasGroup.alpha);

        // The sprite, scale and animator change within the command itself. The phrase appears
        // between 4.9 and 5.1 seconds later.
        scene.Command("Canvas MarkOption " + option);
        Assert.Equal(sprite, scene.playerSprite.sprite.name);
        Assert.Equal(3, scene.player.transform.localScale.x);
        Assert.Equal(animatorOn, scene.playerAnimator.enabled);
        Assert.Equal(state, scene.playerAnimator.GetInteger("State"));
        scene.Wait(4.9f);
        Assert.Equal(0, scene.lastMessage.alpha);
        scene.Wait(0.2f);
        Assert.Equal(1, scene.lastMessage.alpha);
        Assert.Equal((0f, false), (scene.buttonsCanvasGroup.alpha, scene.buttonsCanvasGroup.interactable));
        Assert.Equal(option == 0 ? "You stay with the music." : "You walk on alone.", scene.lastMessageTxt.text);
        Assert.Equal(14, scene.player.transform.position.x);
    }

    [Fact]
    public void EndMenu_Options0ShowsTheCreditsAndAnyOtherLoadsMenu()
    {
        var scene = Play.Start();
        // Options 0 turns the credits on. Any other index loads the Menu scene, which leaves the
        // UIManager singleton null.
        scene.Command("Canvas Options 0");
        Assert.True(scene.credits.activeSelf);
        scene.Command("Canvas Options 3");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.True(UIManager._instance == null);
    }

    [Fact]
    public void Music_EachStopStartsItsLayerFadingUpThenInStepWithTheFirst_MuteAndTurnOn()
    {
        var scene = Play.Start();
        scene.ToStop(0);
        // The first layer loops, and its mixer volume is still around -40 dB one second after it
        // starts.
        Assert.True(scene.music.audiosG[0].isPlaying && scene.music.audiosG[0].loop);
        scene.Wait(1);
        scene.mixer.GetFloat("VolumePiano", out var volume);
        Assert.InRange(volume, -41.5f, -38.5f);

        scene.ToStop(1);
        Assert.True(scene.music.audiosG[1].isPlaying);
        // After 2.1 s the second layer's volume has nearly reached -0.3, and its playback time
        // matches the first layer's.
        scene.Wait(2.1f);
        scene.mixer.GetFloat("VolumeViolin", out volume);
        Assert.InRange(volume, -1, -0.3f);
        Assert.Equal(scene.music.audiosG[0].time, scene.music.audiosG[1].time);

        // MuteAudio sets the group to -80, and TurnOnAudio brings it back to -0.3.
        scene.Command("Music MuteAudio VolumeViolin");
        scene.mixer.GetFloat("VolumeViolin", out volume);
        Assert.Equal(-80, volume);
        scene.Command("Music TurnOnAudio VolumeViolin");
        scene.mixer.GetFloat("VolumeViolin", out volume);
        Assert.Equal(-0.3f, volume);
    }
}
