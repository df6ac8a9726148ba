/*
 * End-screen widgets, plus per-choice texts and sprites read by ChooseAwnser.
 */
using UnityEngine;
using UnityEngine.UI;


public class FinalTI : MonoBehaviour
{
    public Text textofinal;
    public Image imagenFinal;
    [TextArea(3, 6)]
    public string[] TextoFinal;
    public Sprite[] spritefinal;

}
