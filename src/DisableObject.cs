/*
 * Each time the object is enabled, waits timeToDisable seconds, then returns it to the pool
 * manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class DisableObject : MonoBehaviour
{
    public float timeToDisable = 10;
    private void OnEnable()
    {
        StartCoroutine(DisableIt());
    }
    IEnumerator DisableIt()
    {
        yield return new WaitForSeconds(timeToDisable);
        PoolManager.instance.ReturnObjectToPool(gameObject);
    }
}
