/*
 * Drives one level button whose GameObject name is its level number: Start shows the lock or
 * unlock visual from a saved flag, and a click passes the parsed number to LevelController.
 */
using System;
using UnityEngine;

public class Level : MonoBehaviour
{
    public GameObject lockObj;
    public GameObject unlockObj;

    public bool isUnlocked;

	void Start ()
	{
	    // A missing key reads 0, so a level stays locked until a 1 is saved under LEVEL_NUMBER
	    // plus its name.
	    isUnlocked = Convert.ToBoolean(PlayerPrefs.GetInt(Utility.LEVEL_NUMBER + gameObject.name,0));
        lockObj.SetActive(!isUnlocked);
        unlockObj.SetActive(isUnlocked);
	}

    public void OnClick()
    {
        SoundController.instance.ButtonClickAudio();
        LevelController.instance.LevelButtonClicked(int.Parse(gameObject.name));
    }

}
