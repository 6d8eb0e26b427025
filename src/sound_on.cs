/*
 * The mirror image of sound_off: this button stays visible while the sound pref is nonzero, with
 * the AdsObject AudioSource unmuted. Clicking it stores 0, mutes the audio and shows the paired
 * sound_off button.
 */
using UnityEngine;

public class sound_on : MonoBehaviour
{
    public GameObject sound_off;
    public static GameObject objectThis;

    void Start()
    {
        objectThis = gameObject;
        if (PlayerPrefs.GetInt("sound", 0) == 0)
        {
            GameObject.Find("AdsObject").GetComponent<AudioSource>().mute = true;
            gameObject.SetActiveRecursively(false);
        }
        else
        {
            GameObject.Find("AdsObject").GetComponent<AudioSource>().mute = false;
            gameObject.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// MainMenu's SettingsClick calls this so the button matches the pref whenever the settings
    /// popup opens. Start must have set objectThis first.
    /// </summary>
    public static void onEnableAgain()
    {
        if (PlayerPrefs.GetInt("sound", 0) == 0)
        {
            GameObject.Find("AdsObject").GetComponent<AudioSource>().mute = true;
            objectThis.SetActiveRecursively(false);
        }
        else
        {
            GameObject.Find("AdsObject").GetComponent<AudioSource>().mute = false;
            objectThis.SetActiveRecursively(true);
        }
    }

    void OnClick()
    {
        gameObject.SetActiveRecursively(false);
        NGUITools.SetActive(sound_off, true);
        // The value 0 is what sound_off and MainMenu's sound checks treat as off.
        PlayerPrefs.SetInt("sound", 0);
        GameObject.Find("AdsObject").GetComponent<AudioSource>().mute = true;
        

    }
}
