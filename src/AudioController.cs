/*
 * Mutes or restores all sound by setting the global AudioListener volume to 0 or 1.
 */
using UnityEngine;
public class AudioController : MonoBehaviour
{
    public void MuteToggle(bool muted)
    {
        if (muted)
        {
            Debug.Log("muted");
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }
}
