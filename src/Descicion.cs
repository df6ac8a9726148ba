/*
 * An Animator state behaviour. On entering its state, it clears GoNextStateNoDescicion and
 * DescicionNumber, which drops any choice SistemTalk wrote. It then starts its Dialogue through
 * the DialogueManager on the animator's GameObject.
 */
using UnityEngine;

public class Descicion: StateMachineBehaviour
{  
    public Dialogue Personaje;
  
    DialogueManager stalk;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        stalk = animator.GetComponent<DialogueManager>();
        animator.SetBool("GoNextStateNoDescicion",false);
        animator.SetInteger("DescicionNumber",0);
        stalk.IniciarDialogo(Personaje);
        
    }

   override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
   {}

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {}

    

   
}
