/*
 * Clickable sound-effects arrow for the main menu: a mouse press on this object's collider raises
 * or lowers the effects level through MainMenuButtonManager, with isVolumeUp choosing the
 * direction.
 */
using UnityEngine;

public class MainMenuSFXController : MonoBehaviour
{

    public bool isVolumeUp;

    private MainMenuButtonManager mainMenuButtonManager;

    private void Start() {
        mainMenuButtonManager = GameObject.FindGameObjectWithTag("MainMenuManager").GetComponent<MainMenuButtonManager>();
    }

    private void OnMouseDown() {
        if (isVolumeUp) mainMenuButtonManager.sfxUpButtonPressed();
        else mainMenuButtonManager.sfxDownButtonPressed();
    }
}
