/*
 * Shows the sound-off button only while the sound pref is not 1, keeping the AudioSource on
 * AdsObject muted to match. Clicking it stores 1, unmutes the audio and shows the paired sound_on
 * button. The static objectThis lets MainMenu refresh this button through onEnableAgain.
 */
using UnityEngine;

public class sound_off : MonoBehaviour
{
    public GameObject sound_on;
    public static GameObject objectThis;

    void Start()
    {
        objectThis = gameObject;
        // A value of 1 means sound is on, so this button hides; an unset pref counts as off.
        if (PlayerPrefs.GetInt("sound", 0) == 1)
        {
            GameObject.Find("AdsObject").GetComponent<AudioSource>().mute = false;
            gameObject.SetActiveRecursively(false);
        }
        else
        {
            GameObject.Find("AdsObject").GetComponent<AudioSource>().mute = true;
            gameObject.SetActiveRecursively(true);
        }
    }

    public static void onEnableAgain()
    {
        if (PlayerPrefs.GetInt("sound", 0) == 1)
        {
            GameObject.Find("AdsObject").GetComponent<AudioSource>().mute = false;
            objectThis.SetActiveRecursively(false);
            
        }
        else
        {
            GameObject.Find("AdsObject").GetComponent<AudioSource>().mute = true;
            objectThis.SetActiveRecursively(true);
        }
    }

    void OnClick()
    {
        gameObject.SetActiveRecursively(false);
        NGUITools.SetActive(sound_on, true);
        PlayerPrefs.SetInt("sound", 1);
        GameObject.Find("AdsObject").GetComponent<AudioSource>().mute = false;
        
    }
	
}
