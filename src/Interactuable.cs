/*
 * Starts a Dialogue when a Player-tagged collider enters this trigger and advances it while the
 * player stays inside. The first entry shows MaxbuttonManager entry 0, starts the dialogue and
 * sets DialogueOneTIme, so entering again does not restart it. While the dialogue is started,
 * Update shows the next queued phrase on an R press or after more than 15 seconds. When the queue
 * is empty, it finishes the dialogue instead. Entry and exit each add one to
 * ManagerInteractuable's counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class Interactuable : MonoBehaviour
{
    public Dialogue dialogoinINteract;

    
    bool CanDialogue;
    public bool DialogueOneTIme;
    /// <summary>
    /// Seconds spent inside since the last advance; it is reset only when an advance happens, not
    /// on exit.
    /// </summary>
    float CountAutomatic;
    private void OnTriggerEnter(Collider collision)
    {
       
        if (collision.gameObject.CompareTag("Player") && !DialogueOneTIme)
        {
            CanDialogue = true;
            ManagerInteractuable.instancia.InteraccionesTotales += 1;
            DialogueOneTIme = true;
            MaxbuttonManager.instancia.ACtivarById(0);
            DialogueManager.instancia.IniciarDialogo(dialogoinINteract);

        }
    }
    private void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {   
            CanDialogue = false;
            Debug.Log("A");
            ManagerInteractuable.instancia.InteraccionesTotales += 1;

        }
    }

    private void Update()
    {
        if (CanDialogue)
        {
            Debug.Log("ADADDDDaaaaaaaaaaa");
            CountAutomatic += Time.deltaTime;
            if (DialogueOneTIme == false)
            {
                if (Input.GetKeyDown(KeyCode.R) && !DialogueManager.instancia.Iniciado && !DialogueManager.instancia.corriendo)
                {
                    IniciarDialogo();
                    MaxbuttonManager.instancia.ACtivarById(0);
                }

            }

            // Reads as (R pressed and started) or (started and count above 15). After 15.1 s
            // without input, the phrase advances and the count restarts.
            if (Input.GetKeyDown(KeyCode.R) && DialogueManager.instancia && DialogueManager.instancia.Iniciado == true ||
                 DialogueManager.instancia && DialogueManager.instancia.Iniciado == true && CountAutomatic > 15)
            {
                if (DialogueManager.instancia.dialogos.Count > 0)
                {

                    MostrarSiguienteOracion();

                }
                else
                {

                    DialogueManager.instancia.FinalizarDialogo(dialogoinINteract);

                }
                CountAutomatic = 0;
            }
        }
      
    }

    public void MostrarSiguienteOracion()
    {
        DialogueManager.instancia.SiguienteFrase(dialogoinINteract);
    }

    public void IniciarDialogo()
    {
        DialogueOneTIme = true;
        DialogueManager.instancia.IniciarDialogo(dialogoinINteract);
    }
    public void DesactiveObject()
    {
        this.gameObject.SetActive(false);
    }
}
