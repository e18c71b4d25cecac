/*
 * Tints the assigned material with one random color from the list at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cloth : MonoBehaviour
{
    public List<Color> allcolor;
    public Material mat;

    private void Start()
    {
        SetClothColor();
    }

    void SetClothColor()
    {
        // Upper bound is exclusive.
        int colorIndex = Random.Range(0, allcolor.Count);
        mat.color = allcolor[colorIndex];
    }
}
