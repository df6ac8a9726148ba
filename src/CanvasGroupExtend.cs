/*
 * Extension methods that set a CanvasGroup's alpha, its input flags, or all three at once.
 * UIManager and Speech show, hide and fade panels through them.
 */
using UnityEngine;

public static class CanvasGroupExtend
{
    public static void CanvasGroupFade(this CanvasGroup canvasGroup, float _alpha)
    {
        canvasGroup.alpha = _alpha;
    }

    /// <summary>
    /// Input and raycast blocking always change together, so passing false also lets clicks reach
    /// the UI behind the group.
    /// </summary>
    public static void CanvasGroupInteractable(this CanvasGroup canvasGroup, bool canInteract)
    {
        canvasGroup.interactable = canInteract;
        canvasGroup.blocksRaycasts = canInteract;
    }

    public static void CanvasTurnOn(this CanvasGroup canvasGroup)
    {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
    }

    public static void CanvasTurnOff(this CanvasGroup canvasGroup)
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }
}
