/*
 * Renames every direct child to its sibling index: 0, 1, 2 and so on.
 */
using UnityEngine;

public class RenameObject : MonoBehaviour
{
    public void RenameAllChild()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).name = i.ToString();
        }
    }
}
