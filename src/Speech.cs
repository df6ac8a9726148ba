/*
 * Runs two-character conversations. Each CharacterSpeech holds a portrait, a text color, a canvas
 * group and a list of phrases with a read index. Speech alternates the two characters, typing one
 * phrase per turn into a shared TextMeshPro text and waiting for the E key between turns. The
 * speaker's group gets alpha 1 and the listener's 0.75. ConversationManager holds the Speech list
 * that UIManager steps through.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

[System.Serializable]
public class CharacterSpeech
{
    public Sprite characterSprite;
    public AudioClip characterAudioClip;
    /// <summary>
    /// Index of the next phrase to show. SpeechWorking advances it and nothing here resets it, so a
    /// Speech that runs again resumes where it stopped.
    /// </summary>
    public int characterSpeechIndex;
    public List<string> characterSpeech=new List<string>();
    public Color characterTextColor;
    public CanvasGroup characterCanvas;

    public Image characterImage;

    public void AssignSprite()
    {
        characterImage.sprite = characterSprite;
    }
    public bool HasFinished()
    {
        return characterSpeechIndex >= characterSpeech.Count;
    }

    public string CurrentSpeechPhrase()
    {
        // Has no bounds check; callers test HasFinished first.
        return characterSpeech[characterSpeechIndex];
    }
}

[System.Serializable]
public class Speech
{

    public CharacterSpeech leftCharacter;
    public CharacterSpeech rightCharacter;

    public bool isRightCharFirst = true;

    public TextMeshProUGUI text;
    public void AssingColorToCharacter(Color d)
    {
        leftCharacter.characterTextColor = d;
    }
  public void CleanTextMesh()
    {
        text.text= "";
    }

    public void fadeBetweenCharacters(bool isLeftCharacter)
    {
        
        leftCharacter.characterCanvas.CanvasGroupFade(isLeftCharacter ?1 :0.75f);
        rightCharacter.characterCanvas.CanvasGroupFade(isLeftCharacter ? 0.75f:1);

    }

    public IEnumerator SpeechWorking(float timeBetweenWords=0.08f)
    {

        leftCharacter.AssignSprite();
        rightCharacter.AssignSprite();

        // Checked once per pair of turns, so the loop stops as soon as either side runs out. With
        // the right character first, 3 right phrases and 2 left, the order is R0 L0 R1 L1, and R2
        // is never shown.
        while (!leftCharacter.HasFinished() && !rightCharacter.HasFinished())
        {
           
            string currentText = "";

            
            if (isRightCharFirst)
            {
                text.color = rightCharacter.characterTextColor;
                fadeBetweenCharacters(false);

                // Types one character every timeBetweenWords seconds, so a 20-character phrase
                // takes about 1.6 s at the default 0.08.
                for (int i = 0; i < rightCharacter.CurrentSpeechPhrase().Length; i++)
                {
                    currentText += rightCharacter.CurrentSpeechPhrase()[i];
                    text.text = currentText;
                    yield return new WaitForSeconds(timeBetweenWords);
                }

                rightCharacter.characterSpeechIndex++;
               
                // Waits for a frame in which E goes down. The second turn needs no HasFinished
                // check because the loop condition already covered this pair.
                yield return new WaitUntil(() => Input.GetKeyDown(KeyCode.E));

                 currentText = "";

                text.color = leftCharacter.characterTextColor;

                fadeBetweenCharacters(true);

                for (int i = 0; i < leftCharacter.CurrentSpeechPhrase().Length; i++)
                {
                    currentText += leftCharacter.CurrentSpeechPhrase()[i];
                    text.text = currentText;
                    yield return new WaitForSeconds(timeBetweenWords);
                }


                leftCharacter.characterSpeechIndex++;
                
                yield return new WaitUntil(() => Input.GetKeyDown(KeyCode.E));
            }
            else
            {

                // The same exchange, with the left character speaking first.
                text.color = leftCharacter.characterTextColor;

                fadeBetweenCharacters(true);

                for (int i = 0; i < leftCharacter.CurrentSpeechPhrase().Length; i++)
                {
                    currentText += leftCharacter.CurrentSpeechPhrase()[i];
                    text.text = currentText;
                    yield return new WaitForSeconds(timeBetweenWords);
                }


                leftCharacter.characterSpeechIndex++;

                yield return new WaitUntil(() => Input.GetKeyDown(KeyCode.E));
                 currentText = "";
                text.color = rightCharacter.characterTextColor;

                fadeBetweenCharacters(false);
                
                for (int i = 0; i < rightCharacter.CurrentSpeechPhrase().Length; i++)
                {
                    currentText += rightCharacter.CurrentSpeechPhrase()[i];
                    text.text = currentText;
                    yield return new WaitForSeconds(timeBetweenWords);
                }

                rightCharacter.characterSpeechIndex++;

                yield return new WaitUntil(() => Input.GetKeyDown(KeyCode.E));
            }

            
            
            


        }
    }


}

public class ConversationManager : MonoBehaviour
{
  public List<Speech> speechs =new List<Speech>();
  public Color characterColor;

  public Speech CurrentSpeech(int index)
    {
        // Overwrites the left character's text color with characterColor on every call, so an
        // inspector value there does not survive.
        speechs[index].AssingColorToCharacter(characterColor);
        return speechs[index];
    }
}
