/*
 * Moves the object along waypoints one leg at a time, easing each leg with an AnimationCurve over
 * maxTime seconds. After each leg it waits for UIManager's option round before starting the next
 * one. Init must run first because it caches the transform the movement uses. ChangeSprite applies
 * the outcome of a choice to the sprite and the animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController: MonoBehaviour
{
    [SerializeField] private List<Transform> waypoints = new List<Transform>();
    [SerializeField] private int index;
    [SerializeField] private float maxTime = 1;
    private Coroutine currentCoroutine;
    [SerializeField] private AnimationCurve anim;
    [SerializeField] private Animator animator;
    [SerializeField] private Sprite option1;
    [SerializeField] private Sprite option2;
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private Transform cachedTransform;

   

    public void ChangeSprite(bool option)
    {
        cachedTransform.localScale = Vector3.one * 3;

        if (option)
        {
            spriteRenderer.sprite = option1;
            animator.enabled = false;
        }
        else
        {
            spriteRenderer.sprite = option2;
            animator.SetInteger("State", 2);

        }
    }
    public void Init()
    {
        cachedTransform = transform;

        if (currentCoroutine == null)
        {
            currentCoroutine = StartCoroutine(Move_Waypoints());
        }
    }

    IEnumerator Move_Waypoints()
    {
        // With three waypoints and index 0 there are two legs, 0 to 1 and 1 to 2, each followed by
        // one option round. The chain stops once index reaches Count - 1.
        if(index<waypoints.Count - 1)
        {

            cachedTransform.position = waypoints[index].position;
            animator.SetInteger("State", 0);

            for (float count = 0; count < maxTime; count += Time.deltaTime)
            {
                // The curve output is the lerp factor; Vector3.Lerp clamps it to the range 0 to 1.
                cachedTransform.position = Vector3.Lerp(waypoints[index].position, waypoints[index+1].position,
                    anim.Evaluate(count/maxTime));

                yield return null;
            }

            cachedTransform.position = waypoints[index+1].position;
            animator.SetInteger("State", 1);
            index++;
            yield return StartCoroutine(UIManager._instance.Show_Hide_Options());
            currentCoroutine = StartCoroutine(Move_Waypoints());
        }
        else
        {
            currentCoroutine = null;
        }

      
    }

}
