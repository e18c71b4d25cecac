/*
 * Runs the beard-wash tool sequence. On enable it spawns the saved beard style from Resources,
 * shows only the pieces LevelController lists, removes the task's listed indices from the tool
 * list, and listens for the dolly-camera event to go back to the first tool. Each tool hit
 * disables one collider and counts it; releasing a tool after more than three quarters of
 * allbeardparent's child count has been hit shows the next tool. Once the index reaches the tool
 * count the task animation plays and OnCompleteBeardWash fires five seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolController : MonoBehaviour
{
    public static ToolController instance;

    public List<GameObject> uiTools;
    public GameObject allbeardparent;
    public Animator taskAnimator;

    public event Action OnCompleteBeardWash;

    private int counter=0;

    private int activeToolIndex;
    /// <summary>
    /// Any assignment, even of the same value, resets the hit counter, re-enables every collider
    /// and shows only the tool at the new index; an index equal to the count shows no tool.
    /// </summary>
    public int ActiveToolIndex
    {
        get
        {
            return activeToolIndex;
        }
        set
        {
            activeToolIndex = value;
            ResetAllData();
        }
    }

    public Material smallBeardMat;
    public Material mediumBeardMat;

    void Awake()
    {
        instance = this;
        // Caches whatever LevelController.instance holds when this Awake runs; OnEnable and
        // RandomizeTools read it.
        m_LevelController = LevelController.instance;
    }

    
    void OnEnable()
    {
        var lastBeardName = PlayerPrefs.GetString(Utility.LAST_BEARD_STYLE);

        // Resources.Load returns null for a name with no asset under BeardStylesWithoutCollider,
        // and Instantiate then throws.
        GameObject tempBeard = (GameObject)Instantiate(Resources.Load("BeardStylesWithoutCollider/"+ lastBeardName));
        
        GameManager.instance.beardParent = tempBeard.transform;

        if(lastBeardName.Contains("Small_Beard"))
        {
            // Small beard prefabs number their children from 1, so the stored name minus one is
            // the child index: name "3" selects child 2. The other branch uses the name itself as
            // the index.
            for (int i = 0; i < m_LevelController.currentBeardForBeardWash.Count; i++)
            {
                var beard = tempBeard.transform.GetChild(int.Parse(m_LevelController.currentBeardForBeardWash[i].name) - 1).gameObject;
                beard.SetActive(true);
                beard.GetComponent<Beard>().type = m_LevelController.currentBeardForBeardWash[i].type;
                // Large pieces take the style's own material, small for small beards and medium
                // for the rest; other types keep the prefab material.
                if (m_LevelController.currentBeardForBeardWash[i].type == BeardType.Large)
                {
                    beard.GetComponent<MeshRenderer>().material = smallBeardMat;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_LevelController.currentBeardForBeardWash.Count; i++)
            {
                var beard = tempBeard.transform.GetChild(int.Parse(m_LevelController.currentBeardForBeardWash[i].name)).gameObject;
                beard.SetActive(true);
                beard.GetComponent<Beard>().type = m_LevelController.currentBeardForBeardWash[i].type;
                if (m_LevelController.currentBeardForBeardWash[i].type == BeardType.Large)
                {
                    beard.GetComponent<MeshRenderer>().material = mediumBeardMat;
                }
            }
        }

          RandomizeTools();
        // Added here and removed in OnDisable, so disabling and re-enabling the object leaves a
        // single handler.
        GameManager.instance.OnCompleteDollyCamera += ResetToolIndex;

    }

    private void RandomizeTools()
    {

        for(int i=0;i< m_LevelController.currentTask.washtool.Count;i++)
        {
            // Entries are taken from the end of washtool backwards; with washtool in ascending
            // order the highest index goes first, so later removals aren't shifted. For washtool
            // {1, 3} over five tools, index 3 then 1 are removed, leaving tools 0, 2 and 4.
            uiTools.RemoveAt(m_LevelController.currentTask.washtool[m_LevelController.currentTask.washtool.Count - i - 1]);

        }
    }


    void OnDisable()
    {
        GameManager.instance.OnCompleteDollyCamera -= ResetToolIndex;
    }

    public void ResetToolIndex()
    {
        ActiveToolIndex = 0;
    }

    void EnableDisableCollider(bool value)
    {
        foreach(Transform child in allbeardparent.transform)
        {
            child.GetComponent<Collider>().enabled = value;
        }
    }
    void DisablewaterDrops(bool value)
    {
        foreach (Transform child in allbeardparent.transform)
        {
            child.GetComponent<Renderer>().enabled = value;
        }
    }
    void ResetAllData()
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

    private LevelController m_LevelController;
    public void OnDeselectTool()
    {
        // With 20 children the bar is 0.75 × 20 = 15, so a 16th counted hit is needed; a release
        // at 15 or fewer keeps the current tool.
        if (allbeardparent.transform.childCount * 0.75f < counter)
        {
            GameManager.instance.DisableAllTool();
            // The towel additionally hides every renderer under allbeardparent before the index
            // moves on.
            if (uiTools[ActiveToolIndex].gameObject.name == "TOWEL")
            {
                DisablewaterDrops(false);
            }
            ActiveToolIndex++;
        }

        if (ActiveToolIndex == uiTools.Count)
        {
            // Started by name, so the string must match the coroutine's method name.
            StartCoroutine("BeardWashCompletd");
        }
    }

    public IEnumerator BeardWashCompletd()
    {
        taskAnimator.SetBool("TaskComplete", true);
        yield return new WaitForSeconds(5);
        // event broadcast 

        if (OnCompleteBeardWash != null)
        {
            OnCompleteBeardWash();
        }
    }

    public void ToolCollide(GameObject other)
    {
        // Disabling the hit collider stops one piece from being counted twice until ResetAllData
        // re-enables all colliders for the next tool.
        other.gameObject.GetComponent<Collider>().enabled = false;
        counter++;
    }
}
