/*
 * Runs startup once, in order: UIManager.Init hides the UI, the coroutine waits one frame, then
 * PlayerController starts its waypoint movement. currentCoroutine keeps the sequence from starting
 * twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [SerializeField] private PlayerController playerController;
    private Coroutine currentCoroutine;

    private void Start()
    {
        if (currentCoroutine == null)
        {
            currentCoroutine = StartCoroutine(InitializeGame());
        }
    }

    IEnumerator InitializeGame()
    {
        UIManager._instance.Init();

        yield return null;

        playerController.Init();
        currentCoroutine = null;
    }
}
