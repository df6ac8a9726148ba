/*
 * Deactivates every object in desactivateInStart at Start, then shows or hides them by list index
 * for other scripts, and loads scenes by build index. DialogueManager, Interactuable and
 * SistemTalk use entries 0, 1 and 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MaxbuttonManager : MonoBehaviour
{
   
    public static MaxbuttonManager instancia;
    public List<GameObject> desactivateInStart;

    private void Awake()
    {
        if (instancia == null)
            instancia = this;
    }

    private void Start()
    {
       if(desactivateInStart != null)
        {
            foreach(GameObject d in desactivateInStart)
            {
                d.SetActive(false); 
            }
        }
    }

    public  void CargarEscena(int IdEscena)
    {

        SceneManager.LoadScene(IdEscena);
    }


    /// <summary>
    /// An index outside the list throws ArgumentOutOfRangeException.
    /// </summary>
    public void DesactivarById(int idToDesactive)
    {
        desactivateInStart[idToDesactive].SetActive(false);
    }
    public void ACtivarById(int idToActive)
    {
        desactivateInStart[idToActive].SetActive(true);
    }

}
