/*
 * Tracks a two-stage hair cut. Colliders under allShortHairParent are counted as a tool touches
 * them, and once more than 90 percent are hit in stage 0, the next UI tool is shown and counting
 * starts over. ActiveToolIndex holds the stage; setting it resets the count, re-enables colliders
 * and shows only the matching entry of uiTools. Stage 0 begins when GameManager reports that the
 * dolly camera is done.
 */
using System.Collections.Generic;
using UnityEngine;

public class HairToolController : MonoBehaviour
{
    public static HairToolController instance;
    public List<GameObject> uiTools;
    public GameObject allShortHairParent;
    public Animator taskAnimator;

    int counter;
    int shortHairChildCount;
    private int activeToolIndex;
    public int ActiveToolIndex
    {
        get
        {
            return activeToolIndex;
        }
        set
        {
            Debug.Log("HIIIII.....");
            activeToolIndex = value;
            ResetAllData();
        }
    }

    private void Awake()
    {
        instance = this;
        shortHairChildCount = allShortHairParent.transform.childCount;
    }

    /// <summary>
    /// Relies on GameManager.instance already being set when this object is enabled.
    /// </summary>
    private void OnEnable()
    {
        GameManager.instance.OnCompleteDollyCamera += ResetToolIndex;
    }

    private void OnDisable()
    {
        GameManager.instance.OnCompleteDollyCamera -= ResetToolIndex;
    }

    public void ResetToolIndex()
    {
        ActiveToolIndex = 0;
    }

    private void EnableDisableCollider(bool value)
    {
        foreach (Transform st in allShortHairParent.transform)
        {
            st.GetComponent<Collider>().enabled = value;
        }
    }

    private void ResetAllData()
    {
        counter = 0;
        EnableDisableCollider(true);
        for (int i = 0; i < uiTools.Count; i++)
        {
            if (i != ActiveToolIndex)
            {
                uiTools[i].SetActive(false);
            }
            else
            {
                uiTools[i].SetActive(true);
            }
        }
    }

    public void OnDeselectTool()
    {
        // The test is strictly greater than, so with 50 hairs, 46 hits are needed, not 45.
        if (shortHairChildCount * 0.90f < counter)
        {
            if (ActiveToolIndex == 0)
            {
                GameManager.instance.DisableAllTool();
                ActiveToolIndex++;
            }
        }
    }

    public void ToolCollide(GameObject other)
    {
        // Disabling the collider makes each hair count at most once per stage.
        other.gameObject.GetComponent<Collider>().enabled = false;
        counter++;
    }

    /// <summary>
    /// Maps stage 0 onto 0 to 0.5 and stage 1 onto 0.5 to 1: 40 of 50 hairs gives 0.4 in stage 0
    /// and 0.9 in stage 1.
    /// </summary>
    public float CalculatingResult()
    {
        if (ActiveToolIndex == 0)
        {
            return counter * 1f / shortHairChildCount / 2f;
        }
        return 0.5f + counter * 1f / shortHairChildCount / 2f;
    }
}
