/*
 * Clickable music arrow for the pause panel: a mouse press on this object's collider calls
 * PauseManager's music up or down handler, picked by isVolumeUp.
 */
using UnityEngine;

public class PauseMusicController : MonoBehaviour
{

    public bool isVolumeUp;

    private PauseManager pauseManager;

    private void Start() {
        pauseManager = ClassManager.instance.pauseManager;
    }

    private void OnMouseDown() {
        if (isVolumeUp) pauseManager.musicUpPressed();
        else pauseManager.musicDownPressed();
    }

}
