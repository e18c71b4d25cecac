/*
 * Restarts the dolly camera at path position 0 and, once the dolly reaches position 3 or beyond,
 * turns off the main camera's Cinemachine brain.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class DollyCamera : MonoBehaviour
{
    public CinemachineVirtualCamera vCam;

    private void Start()
    {
        vCam = GetComponent<CinemachineVirtualCamera>();
        vCam.GetCinemachineComponent<CinemachineTrackedDolly>().m_PathPosition = 0;
        StartCoroutine(CheckCameraMove());

    }

    IEnumerator CheckCameraMove()
    {
        while (vCam.GetCinemachineComponent<CinemachineTrackedDolly>().m_PathPosition < 3)
        {
            yield return null;
        }
        Debug.Log("Complete ...........");
        // The brain then stops moving the main camera.
        Camera.main.GetComponent<CinemachineBrain>().enabled = false;
    }
}
