/*
 * Shows three splash objects in turn, each for secondsVisible seconds, then loads the scene at
 * build index 1. Each coroutine activates its own splash, hides the other two and starts the next
 * step when its wait ends.
 */
using UnityEngine;
using System.Collections;

public class IntroScreenScript : MonoBehaviour 
{
    public GameObject ggjSplash;
    public GameObject gameSplash;
    public GameObject instructionsSplash;
    public int secondsVisible = 3;

	void Start () 
    {
        StartCoroutine(ShowGlobalGameSplash());
	}
	
	void Update ()
    {
	    
	}

    IEnumerator ShowGlobalGameSplash ()
    {
        ggjSplash.SetActive(true);
        gameSplash.SetActive(false);
        instructionsSplash.SetActive(false);
        yield return new WaitForSeconds(secondsVisible);
        StartCoroutine(ShowGameSplash());
    }

    IEnumerator ShowGameSplash ()
    {
        ggjSplash.SetActive(false);
        gameSplash.SetActive(true);
        instructionsSplash.SetActive(false);
        yield return new WaitForSeconds(secondsVisible);
        StartCoroutine(ShowGameInstructions());
    }

    IEnumerator ShowGameInstructions ()
    {
        ggjSplash.SetActive(false);
        gameSplash.SetActive(false);
        instructionsSplash.SetActive(true);
        yield return new WaitForSeconds(secondsVisible);
        // Build index 1 is loaded by number, so the scene order in the build settings matters.
        Application.LoadLevel(1);
    }

}
