/*
 * Shows a Dialogue one phrase at a time. IniciarDialogo loads the phrases into the dialogos queue
 * and shows the first one. Each SiguienteFrase call updates the two portraits and types the next
 * phrase into texto, and an empty queue ends the dialogue through FinalizarDialogo. Ending either
 * hides MaxbuttonManager entry 0 or, when Election is set, shows entry 1. ChooseAwnser then swaps
 * to entry 2 and fills the FinalTI end screen. Iniciado, corriendo and the queue are public so
 * Interactuable can decide when to advance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


[System.Serializable]
public class Textos
{
    [TextArea(3, 6)]
    public List<string> Text;
    [SerializeField]
    public SpriteRenderer Sprite;
    [SerializeField]
    public LadoImagen Left;

    public bool Descicion;



}
/// <summary>
/// Textos are the phrases in order. ids is read both at idActual and at this dialogue's phrase count,
/// so it needs an entry for each. Election true shows choice entry 1 when the phrases run out.
/// </summary>
[System.Serializable]
public class Dialogue
{
  
    [TextArea(3, 6)]
    public string[] Textos;

    public Personajes[] ids;

    public bool Election;

}
[System.Serializable]
public class Personajes
{
   public Sprite sprite;
    public Sprite spriteOpuesto;
    public lado lado;



}

public enum lado { izquierda, derecha }


public class DialogueManager : MonoBehaviour
{
    public FinalTI finalThislvlOption;
    public static DialogueManager instancia;
    public Image imagenIzquierda;
    public Image ImagenDerecha;
    public Text texto;
    /// <summary>
    /// Only ever set to 0 here, so ImagenesDialogo takes both sprites from ids[0].
    /// </summary>
    int idActual;
    /// <summary>
    /// Counts the phrases dequeued since IniciarDialogo. ImagenesDialogo runs before the increment,
    /// so ids[k] sets the highlight for phrase k, counted from 0.
    /// </summary>
    int CounFrases;
    int iDeleccion;
    [HideInInspector]
    public bool Iniciado;

    public Queue<string> dialogos;
    [HideInInspector]
    public bool corriendo;


    string ActualSentence;

    /// <summary>
    /// Only the first DialogueManager to wake becomes instancia; later ones keep running but cannot
    /// be reached through it.
    /// </summary>
    void Awake()
    {
        if (instancia == null)
            instancia = this;
    }

    void Start()
    {

        // IniciarDialogo needs this queue, so it must not run before Start.
        dialogos = new Queue<string>();
    }


    public void IniciarDialogo(Dialogue dialogo)
    {
       
        // Drops phrases left over from an unfinished dialogue and restarts the count.
        dialogos.Clear();
        CounFrases = 0;
        Debug.Log(dialogos.Count);
        foreach (string frase in dialogo.Textos)
        {
            
            dialogos.Enqueue(frase);
        }
      
        Iniciado = true;
        corriendo = true;
        SiguienteFrase(dialogo);
    }
    
    public void SiguienteFrase(Dialogue DialogoD)
    {
        ImagenesDialogo(DialogoD);
            if (corriendo == true)
            {


                 if (dialogos.Count == 0)
                {
                        FinalizarDialogo(DialogoD);
                        return;

                }

                    ActualSentence = dialogos.Dequeue();

                CounFrases++;

                // Stops the previous typing so that two coroutines never write into texto at the
                // same time.
                StopAllCoroutines();
                StartCoroutine(tipearCada(ActualSentence, 0.05f));
            }


    }


    /// <summary>
    /// Clears texto, then appends one character every esperarcada seconds; at 0.05 a 30-character
    /// phrase takes about 1.5 s. A null texto skips the writes but keeps the timing.
    /// </summary>
    IEnumerator tipearCada(string oracionCompletada,

    float esperarcada)
    {
        if (texto != null)
            texto.text = "";
        foreach (char c in oracionCompletada.ToCharArray())
        {
            if (texto != null)
                texto.text += c;

            yield return new WaitForSeconds(esperarcada);
        }
    }



    /// <summary>
    /// Both branches clear the flags so Interactuable stops advancing. They differ only in which
    /// MaxbuttonManager entry they toggle.
    /// </summary>
    public void FinalizarDialogo(Dialogue d)
    {
        if (d.Election == false)
        {
            Iniciado = false;
            corriendo = false;
            desactivarDialogo();
           
            idActual = 0;
        }
        else if(d.Election==true)
        {
            Iniciado = false;
            corriendo = false;
            MaxbuttonManager.instancia.ACtivarById(1);
           
            idActual = 0;
        }
    }

    public void desactivarDialogo()
    {

        MaxbuttonManager.instancia.DesactivarById(0);
    }
    /// <summary>
    /// Both sprites come from ids[idActual]. The highlighted side comes from ids[CounFrases], which
    /// IniciarDialogo resets: the speaker gets alpha 1 and the other 0.5.
    /// </summary>
    public  void ImagenesDialogo(Dialogue d)
   
    {
        imagenIzquierda.sprite = d.ids[idActual].sprite;
        ImagenDerecha.sprite = d.ids[idActual].spriteOpuesto;

      
                if (d.ids[CounFrases].lado.Equals(lado.derecha))
                {

                    ImagenDerecha.color = new Color(1, 1, 1, 1);
                    imagenIzquierda.color = new Color(1, 1, 1, 0.5f);
                }
                else if (d.ids[CounFrases].lado.Equals(lado.izquierda))
                {
                imagenIzquierda.color = new Color(1, 1, 1, 1);
                ImagenDerecha.color = new Color(1, 1, 1, 0.5f);
                }
    }



    /// <summary>
    /// idEleccion counts from 1: choice 1 reads element 0 of TextoFinal and spritefinal, so both
    /// arrays need one entry per choice.
    /// </summary>
    public void ChooseAwnser(int idEleccion)
    {
        Debug.Log(idEleccion);
        desactivarDialogo();
       MaxbuttonManager.instancia.DesactivarById(1);
        MaxbuttonManager.instancia.ACtivarById(2);
       
      
            finalThislvlOption.textofinal.text = finalThislvlOption.TextoFinal[idEleccion-1];
        finalThislvlOption.imagenFinal.sprite = finalThislvlOption.spritefinal[idEleccion-1];
       
    }



}
