/*
 * Drives a menu over a list of button texts. handleMovement wraps a selection index and recolors
 * the texts, and handleSelect maps indices 0, 1 and 2 to the end-wave manager's submit, retry and
 * main-menu actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GameOverButtonManager : MonoBehaviour
{
    public List<TextMeshProUGUI> buttonTexts;

    private int index;
    private bool canMove;
    private EndWaveManager endWaveManager;
    private DataHolder dataHolder;

    void Start()
    {
        endWaveManager = ClassManager.instance.endWaveManager;
        dataHolder = ClassManager.instance.dataHolder;
        canMove = true;
        updateButtonState();
    }

    public void handleMovement(int amount)
    {
        if (!canMove) return;

        // Any amount above zero steps forward and zero or below steps back; with three buttons,
        // stepping past index 2 wraps to 0 and stepping below 0 wraps to 2.
        if (amount > 0)
        {
            index += 1;
            if (index > buttonTexts.Count - 1)
            {
                index = 0;
            }
        }
        else
        {
            index -= 1;
            if (index < 0)
            {
                index = buttonTexts.Count - 1;
            }
        }

        // The coroutine blocks further moves for 0.15 seconds, so repeated calls step at most once
        // per cooldown; handleSelect is not gated by it.
        StartCoroutine(cooldown());
        updateButtonState();
    }

    public void handleSelect()
    {
        switch (index)
        {
            case 0:
                endWaveManager.submitHighScoreButtonPressed();
                break;
            case 1:
                endWaveManager.retryButtonPressed();
                break;
            case 2:
                endWaveManager.mainMenuButtonPressed();
                break;
            default:
                // Reached when the list holds more than three texts and a later one is selected.
                throw new Exception("Un-handled game over button.");
        }
    }

    private void updateButtonState()
    {
        for (int i = 0; i < buttonTexts.Count; i++)
        {
            buttonTexts[i].color = dataHolder.unselectedColor;
        }
        buttonTexts[index].color = dataHolder.selectedColor;
    }

    IEnumerator cooldown()
    {
        canMove = false;
        yield return new WaitForSeconds(.15f);
        canMove = true;
    }
}
