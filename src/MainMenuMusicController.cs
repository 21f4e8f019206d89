/*
 * Clickable music arrow for the main menu: a mouse press on this object's collider raises or
 * lowers the music level through MainMenuButtonManager, with isVolumeUp choosing the direction.
 */
using UnityEngine;

public class MainMenuMusicController : MonoBehaviour
{

    public bool isVolumeUp;

    private MainMenuButtonManager mainMenuButtonManager;

    private void Start() {
        mainMenuButtonManager = GameObject.FindGameObjectWithTag("MainMenuManager").GetComponent<MainMenuButtonManager>();
    }

    private void OnMouseDown() {
        if (isVolumeUp) mainMenuButtonManager.musicUpButtonPressed();
        else mainMenuButtonManager.musicDownButtonPressed();
    }
}
