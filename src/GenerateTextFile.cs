/*
 * Helpers that work over this object's children. ReadAllBeard writes one line per active child,
 * made of its name, a dash and its integer Beard type, to basePath plus fileName, and only when
 * that file does not exist yet. FlipObjectState toggles each child's active state.
 * ActivateAndChangeMaterial switches on the inactive children, gives them the smallBeard material
 * and sets their Hair type to Small.
 */
using System.IO;
using UnityEngine;

public class GenerateTextFile : MonoBehaviour
{
    public string data = string.Empty;
    public string fileName;
    public string basePath = string.Empty;
    public Material smallBeard;

    public void ReadAllBeard()
    {
        data = string.Empty;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy == true)
            {
                Debug.Log(i);
                // Line format: a child named 12 with a type value of 2 writes 12-2.
                data += transform.GetChild(i).gameObject.name + "-"+(int)transform.GetChild(i).GetComponent<Beard>().type+"\n";
            }
        }

        if (File.Exists(basePath + fileName))
        {
        }
        else
        {
            StreamWriter writer = File.CreateText(basePath + fileName);
            writer.Write(data);
            writer.Close();
            Debug.Log(fileName + " File write complete");
        }
    }

    public void FlipObjectState()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(!transform.GetChild(i).gameObject.activeInHierarchy);
        }
    }

    public void ActivateAndChangeMaterial()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy==false)
            {
                transform.GetChild(i).gameObject.SetActive(true);
                transform.GetChild(i).GetComponent<MeshRenderer>().material = smallBeard;
                transform.GetChild(i).GetComponent<Hair>().type = BeardType.Small;

            }

        }
    }
}
