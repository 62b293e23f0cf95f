/*
 * Lets any code mute or unmute the siren audio through a static call.
 */
using UnityEngine;




public class vehicleSiren : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; each Awake overwrites it with its own AudioSource.
    /// </summary>
    public static AudioSource sirenSound;

    void Awake()
    {
        sirenSound = gameObject.GetComponent<AudioSource>();
    }

    void Update()
    {

    }

    public static void AudioOnOff(bool status)
    {
        if (status)
        {
            sirenSound.mute = false;
        }
        else
        {
            sirenSound.mute = true;
        }
    }

}
