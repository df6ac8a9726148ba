/*
 * Lets UI buttons write a choice into an Animator's DescicionNumber and hide MaxbuttonManager
 * entry 0. ChangeAnimator picks which Animator receives the choice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SistemTalk : MonoBehaviour
{
    public Animator anim;
    [SerializeField] bool FinishTalk=false;
   
    public Text Text;

    [SerializeField] SpriteRenderer Sprite;
    [SerializeField] LadoImagen Left;
    List<Text> ColaTextos;
    Queue<string> dialogos;
  
    bool corriendo = false;
    public IEnumerator startTalk()
    {
        
        yield return null;
    }
    public void desactivarDialogo()
    {

        MaxbuttonManager.instancia.DesactivarById(0);
    }


    /// <summary>
    /// Writes only while FinishTalk is true; otherwise the choice is dropped. Descicion resets this
    /// parameter to 0 when its state is entered.
    /// </summary>
    public void ChooseELection(int eleccion)
    {
        if (FinishTalk == true)
        {
            anim.SetInteger("DescicionNumber", eleccion);

        }


    }

    public void ChangeAnimator(Animator anima)
    {
       
        anim = anima;
    }
   

   
   


}
