/*
 * Blinks a skinned mesh in a loop. Blend shape 0 rises by eyeDownSpeed each frame, holds for
 * stayTime, then falls by eyeUpSpeed. After gapBetweenAnim seconds a new blink coroutine starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class EyeAnimation : MonoBehaviour
{
    private SkinnedMeshRenderer skinRenderer;

    public int eyeDownSpeed = 2;
    public int eyeUpSpeed = 5;

    public float gapBetweenAnim = 5;
    public float stayTime = 0.2f;

    private void Start()
    {
        skinRenderer = GetComponent<SkinnedMeshRenderer>();
        StartCoroutine(EyeBlink());
    }

    IEnumerator EyeBlink()
    {
        int counter = 0;
        // The loop exits only once counter passes 100, so with the default step of 2 the last
        // weight set is 102.
        while (counter <= 100)
        {
            counter = counter + eyeDownSpeed;
            skinRenderer.SetBlendShapeWeight(0, counter);
            yield return null;
        }

        yield return new WaitForSeconds(stayTime);
        while (counter > 0)
        {
            counter = counter - eyeUpSpeed;
            skinRenderer.SetBlendShapeWeight(0, counter);
            yield return null;
        }
        yield return new WaitForSeconds(gapBetweenAnim);
        StartCoroutine(EyeBlink());
    }
}
