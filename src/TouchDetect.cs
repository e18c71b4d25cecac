/*
 * Plain holder returned by Tools.CheckRaycastMouse; only pos is set there.
 */
using UnityEngine;



public class TouchDetect
{
    public Vector3 pos;
    public RaycastHit hit;
}
