/*
 * Drives the pause menu from keyboard or controller with a cursor over five text rows: 0 all
 * stats, 1 sound effects, 2 music, 3 screen shake, 4 quit. adjustCursor moves and wraps the
 * highlight, adjustLeftRight changes the selected setting through PauseManager, and selectPressed
 * runs the row's action. Moves and changes are paced by a 0.15-second realtime cooldown, but
 * select is not.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PauseButtonManager : MonoBehaviour
{

    // ok, so no arrow cursor - must select with controller, arrow with keyboard and mouse

    public List<TextMeshProUGUI> buttons;

    /// <summary>
    /// Not reset here, so the cursor keeps its row between pauses.
    /// </summary>
    private int index;
    private bool canMove;

    private PauseManager pauseManager;
    private AllStatsPanelManager allStatsPanelManager;
    private DataHolder dataHolder;

    private void Awake() {
        canMove = true;
    }

    private void Start() {
        pauseManager = ClassManager.instance.pauseManager;
        allStatsPanelManager = ClassManager.instance.allStatsPanelManager;
        dataHolder = ClassManager.instance.dataHolder;
    }

    /// <summary>
    /// Also called by PauseManager each time the game pauses, so the highlight matches index.
    /// </summary>
    public void setButtonStates() {
        for (int i = 0; i < buttons.Count; i++) {
            buttons[i].color = dataHolder.unselectedColor;
        }

        buttons[index].color = dataHolder.selectedColor;
    }

    public void adjustCursor(int amount) {
        if (!canMove) return;
        
        index += amount;

        // Example with five rows: 4 + 1 wraps to 0, and 0 - 1 wraps to 4.
        if (index > buttons.Count - 1) {
            index = 0;
        } else if (index < 0) {
            index = buttons.Count - 1;
        }

        setButtonStates();
        
        StartCoroutine(cooldown());
    }

    public void adjustLeftRight(int amount) {
        
        if (!canMove) return;
        
        // Rows 0 and 4 return early without starting the cooldown.
        if (index == 1) {
            if (amount < 0) pauseManager.sfxDownPressed();
            else pauseManager.sfxUpPressed();
        } else if (index == 2) {
            if (amount < 0) pauseManager.musicDownPressed();
            else pauseManager.musicUpPressed();
        } else if (index == 3) pauseManager.screenShakeButtonPressed();
        else return;

        StartCoroutine(cooldown());
    }
    
    

    /// <summary>
    /// Select on the sound rows only raises the level; PauseManager wraps it from 10 back to 0.
    /// </summary>
    public void selectPressed() {
        switch (index) {
            case 0:
                pauseManager.viewAllStatsButtonPressed();
                break;
            case 1:
                pauseManager.sfxUpPressed();
                break;
            case 2:
                pauseManager.musicUpPressed();
                break;
            case 3:
                pauseManager.screenShakeButtonPressed();
                break;
            case 4:
                pauseManager.quitButtonPressed();
                break;
        }
    }
    
    public void closeAllStatsPanel() {
        allStatsPanelManager.doneButtonPressed();
    }

    /// <summary>
    /// Realtime waiting is needed because Time.timeScale is 0 while paused, and a scaled wait would
    /// never finish.
    /// </summary>
    private IEnumerator cooldown() {
        canMove = false;
        yield return new WaitForSecondsRealtime(0.15f);
        canMove = true;
    }

}
