/*
 * Marks a hair object with a size category, reusing the BeardType enum.
 */
using UnityEngine;

public class Hair : MonoBehaviour
{

    public BeardType type;

}
