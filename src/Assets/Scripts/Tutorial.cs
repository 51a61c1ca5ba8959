/*
 * Keeps the current step index in OMOPlayerPrefs under key, so each getter rereads it and progress
 * persists between sessions. processTutorial passes the key and index to the current step; reset
 * stores 0.
 */
using UnityEngine;
using System;

[Serializable]
public class Tutorial {
    public TutorialStep[] steps;
    public string key;
    public Sprite mainIcon;
    public string mainText;

	public bool completed () {
	    return getStepOn() >= steps.Length;
	}


    public int getStepOn()
    {
        return OMOPlayerPrefs.GetInt(key, 0);
    }

    public bool processTutorial()
    {
        if (getStepOn() < steps.Length)
        {
            return steps[getStepOn()].process(key, getStepOn());
        }
        return false;
    }

    public TutorialStep getStep()
    {
        if (getStepOn() < steps.Length)
        {
            return steps[getStepOn()];
        }
        return null;
    }

    public TutorialStep getLastStep()
    {
        // With three steps and a stored index of 3 (completed), this returns steps[2]; at index 0
        // it returns null.
        if (getStepOn()-1 < steps.Length && getStepOn() -1 >= 0)
        {
            return steps[getStepOn()-1];
        }
        return null;
    }

	public void reset()
	{
		OMOPlayerPrefs.SetInt (key, 0);
	}
}
