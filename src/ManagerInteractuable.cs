/*
 * Shared counter that Interactuable raises on player trigger entry and exit; the first instance to
 * wake becomes instancia.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerInteractuable : MonoBehaviour
{
    public static ManagerInteractuable instancia;
    public int InteraccionesTotales;

    public Text texto;

    private void Awake()
    {
        if (instancia == null)
            instancia = this;
    }
}
