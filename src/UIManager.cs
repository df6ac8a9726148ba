/*
 * Drives the UI at each stop on the player's path. Show_Hide_Options, which PlayerController
 * awaits after each leg, advances the music, fades in the dialogue group and runs the Speech at
 * textIndex. It then fades in a button group and waits until MarkOption records a choice. Choosing
 * also changes the player's sprite and, five seconds later, shows an end phrase. textIndex picks
 * both the speech and the button group, and rises by one per round. GameManager calls Init to hide
 * every group at start.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager _instance;

    [Header("Canvas Group Properties")]
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private AnimationCurve animCurve;
    [SerializeField] public float maxTime;
    [SerializeField] private bool isOptionMarked = false;
    [SerializeField] private int textIndex = 0;
    [SerializeField] private CanvasGroup button_CanvasGroup;
    [SerializeField] private CanvasGroup buttonsCanvasGroup;
    [SerializeField] private Image leftCharacter;
    [SerializeField] private Image rightCharacter;
    [SerializeField] private ConversationManager conversationManager;
    [SerializeField] private PlayerController player;
    [SerializeField] private List<string> endPhrases = new List<string> ();
    [SerializeField] private TextMeshProUGUI lastMessageTxt;
    [SerializeField] private CanvasGroup lastMessageCanvasGroup;
    [SerializeField] private GameObject credits;

    public bool IsOptionMarked => isOptionMarked;



    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            
        }
        else
        {
            // A later duplicate destroys its own GameObject, so the first instance stays.
            Destroy(gameObject);
        }

        
    }

    public void Init()
    {
        canvasGroup.CanvasTurnOff();
        buttonsCanvasGroup.CanvasTurnOff();
        button_CanvasGroup.CanvasTurnOff();
        lastMessageCanvasGroup.CanvasTurnOff();
        credits.SetActive(false);
    }


   
    public IEnumerator Show_Hide_Options()
    {
        MusicManagerPrueba._instance.UpdateMusicInfo();
        canvasGroup.CanvasTurnOff();
        buttonsCanvasGroup.CanvasTurnOff();
        button_CanvasGroup.CanvasTurnOff();
        conversationManager.CurrentSpeech(textIndex).CleanTextMesh();
        leftCharacter.sprite = conversationManager.CurrentSpeech(textIndex).leftCharacter.characterSprite;
        rightCharacter.sprite = conversationManager.CurrentSpeech(textIndex).rightCharacter.characterSprite;

        // count grows after each frame, so the first frame shows curve(0), and with maxTime 2,
        // count 1 shows curve(0.5). CanvasTurnOn then sets alpha to exactly 1 and enables input.
        for (float count = 0; count < maxTime; )
        {

            canvasGroup.CanvasGroupFade(animCurve.Evaluate(count / maxTime));
            yield return null;
            count += Time.deltaTime;
            
        }

        canvasGroup.CanvasTurnOn();

        yield return StartCoroutine(conversationManager.CurrentSpeech(textIndex).SpeechWorking(0.08f));

        // Rounds 0 to 5 offer button_CanvasGroup; round 6 and later use buttonsCanvasGroup.
        if (textIndex < 6)
        {
            for (float count = 0; count < maxTime; )
            {

                button_CanvasGroup.CanvasGroupFade(animCurve.Evaluate(count / maxTime));
                yield return null;
                count += Time.deltaTime;
            }
            button_CanvasGroup.CanvasTurnOn();

            // Blocks until MarkOption sets the flag, which is cleared only at the end of the
            // round.
            yield return new WaitUntil(() => isOptionMarked);

            // Disables the buttons so further clicks do not call MarkOption again during the
            // fade-out.
            button_CanvasGroup.CanvasGroupInteractable(false);

            // Runs the curve backwards from curve(1) on canvasGroup; the buttons keep their alpha
            // until their CanvasTurnOff.
            for (float count = maxTime; count > 0; )
            {

                canvasGroup.CanvasGroupFade(animCurve.Evaluate(count / maxTime));
                yield return null;
                count -= Time.deltaTime;
            }
            button_CanvasGroup.CanvasTurnOff();
        }
        else
        {
            for (float count = 0; count < maxTime; )
            {

                buttonsCanvasGroup.CanvasGroupFade(animCurve.Evaluate(count / maxTime));
                yield return null;
                count += Time.deltaTime;
            }
            buttonsCanvasGroup.CanvasTurnOn();

            yield return new WaitUntil(() => isOptionMarked);

            buttonsCanvasGroup.CanvasGroupInteractable(false);

            for (float count = maxTime; count > 0; )
            {

                canvasGroup.CanvasGroupFade(animCurve.Evaluate(count / maxTime));
                yield return null;
                count -= Time.deltaTime;
            }
            buttonsCanvasGroup.CanvasTurnOff();
        }

       
        // Hides the round, re-arms the wait for the next one and moves on; conversationManager
        // needs one Speech per round.
        canvasGroup.CanvasTurnOff();
        isOptionMarked = false;
        textIndex++;
        


    }

    /// <summary>
    /// Options 0 and 1 set the player's look and queue LastMessage with the same index; any other
    /// value only sets the flag. It acts the same in every round.
    /// </summary>
    public void MarkOption(int option)
    {
        isOptionMarked = true;

        switch (option)
        {
            case 0:

                player.ChangeSprite(true);
                StartCoroutine(LastMessage(0));

                break;

            case 1:

                player.ChangeSprite(false);
                StartCoroutine(LastMessage(1));

                break;


        }
    }
    /// <summary>
    /// Shows the group after 5 seconds, then reads endPhrases[option], so endPhrases needs entries
    /// 0 and 1.
    /// </summary>
    public IEnumerator LastMessage(int option)
    {
        yield return new WaitForSeconds(5);

        lastMessageCanvasGroup.CanvasTurnOn();

        lastMessageTxt.text = endPhrases[option];   
    }


    /// <summary>
    /// 0 shows the credits. Any other value loads the scene named Menu, which must be listed in the
    /// build settings.
    /// </summary>
    public void Options(int d)
    {
        if (d == 0)
        {
            credits.SetActive(true);
        }

        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        }
    }
}
