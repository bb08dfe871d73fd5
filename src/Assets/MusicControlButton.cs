/*
 * Forwards a call, such as from a UI button, to MusicManager's static toggle, which switches the
 * background music on or off.
 */
using UnityEngine;

public class MusicControlButton : MonoBehaviour
{
    public void ToggleMusic()
    {
        MusicManager.ToggleMusic();
    }
}
