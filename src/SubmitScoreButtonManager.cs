/*
 * Drives keyboard or controller selection between the buttons of the submit-score panel.
 * handleMovement moves an index through buttonTexts with wrap-around, recolors the texts through
 * updateButtonState, and blocks further moves for 0.15 seconds; handleSelect forwards the chosen
 * index to SubmitScoreManager.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SubmitScoreButtonManager : MonoBehaviour
{
    public List<TextMeshProUGUI> buttonTexts;

    private bool canMove;
    private int index;
    
    private DataHolder dataHolder;
    private SubmitScoreManager submitScoreManager;

    /// <summary>
    /// ClassManager.instance must already hold dataHolder and submitScoreManager, and buttonTexts
    /// needs at least one entry for the first recolor.
    /// </summary>
    private void Start() {
        dataHolder = ClassManager.instance.dataHolder;
        submitScoreManager = ClassManager.instance.submitScoreManager;
        canMove = true;

        updateButtonState();
    }

    public void handleMovement(int amount) {
        if (!canMove) {
            return;
        }

        // Wraps at both ends: with two buttons, moving up from index 1 gives 0 and moving down
        // from 0 gives 1. An amount of 0 still recolors and starts the cooldown.
        if (amount > 0) {
            index++;
            if (index > buttonTexts.Count - 1) {
                index = 0;
            }
        } else if (amount < 0) {
            index--;
            if (index < 0) {
                index = buttonTexts.Count - 1;
            }
        }

        updateButtonState();
        StartCoroutine(cooldown());
    }

    public void handleSelect() {
        // Index 0 is back and 1 is submit, so buttonTexts must be listed in that order; other
        // indexes do nothing.
        switch (index) {
            case 0:
                submitScoreManager.backButtonPressed();
                break;
            case 1:
                submitScoreManager.submitButtonPressed();
                break;
        }
    }

    private void updateButtonState() {
        for (int i = 0; i < buttonTexts.Count; i++) {
            buttonTexts[i].color = dataHolder.unselectedColor;
        }

        buttonTexts[index].color = dataHolder.selectedColor;
    }

    private IEnumerator cooldown() {
        canMove = false;
        yield return new WaitForSeconds(0.15f);
        canMove = true;
    }
}
