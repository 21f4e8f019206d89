/*
 * Moves a highlight cursor over the ability panel's buttons and forwards a selection to
 * AbilityPanelManager. The value of index picks the button: 0-3 are the four ability swap buttons,
 * 4-7 the remove buttons for the same slots, and 8 is the done button. Each accepted move starts a
 * 0.15 second cooldown that blocks further moves, then recolours the texts. buttonTexts needs an
 * entry for every index up to 8, or the highlight lookup throws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AbilityPanelButtonManager : MonoBehaviour
{

    public List<TextMeshProUGUI> buttonTexts;

    /// <summary>
    /// Starts at 0, the first swap button. Only the vertical and horizontal moves change it, and
    /// they keep it within 0-8.
    /// </summary>
    int index;
    bool canMoveCursor;

    AbilityPanelManager abilityPanelManager;

    DataHolder dataHolder;

    // Start is called before the first frame update
    void Start()
    {
        abilityPanelManager = ClassManager.instance.abilityPanelManager;
        dataHolder = ClassManager.instance.dataHolder;
        canMoveCursor = true;

        setButtonStates();
    }

    /// <summary>
    /// Only the sign of amount matters. The swap column 0-3 and the remove column 4-7 each wrap
    /// through the done button, 8. For example, moving up from 0 gives -1, which becomes 8. Moving
    /// down from 8 always lands on 0.
    /// </summary>
    public void adjustCursorVertically(int amount)
    {
        if (!canMoveCursor)
        {
            return;
        }
        if (amount < 0)
        {

            // Moving up from done lands on 3, the bottom swap button. The method returns early
            // because the wrap check below would turn 3 straight back into 8.
            if (index == 8)
            {
                index = 3;
                StartCoroutine(cooldown());
                setButtonStates();
                return;
            }

            index--;

            // Here 3 can only come from 4, the top remove button. So running off the top of either
            // column leads to done.
            if (index < 0 || index == 3)
            {
                index = 8;
            }
        }
        else
        {
            if (index == 8)
            {
                index = 0;
                StartCoroutine(cooldown());
                setButtonStates();
                return;
            }


            index++;

            // Here 4 can only come from 3, the bottom swap button, so it goes to done. From 7 the
            // increment reaches 8 by itself.
            if (index == 4)
            {
                index = 8;
            }
        }
        StartCoroutine(cooldown());
        setButtonStates();
    }

    /// <summary>
    /// The sign of amount is ignored. Each move jumps to the same row in the other column by adding
    /// or subtracting 4. On done the index stays put, but the cooldown and the recolour still run.
    /// </summary>
    public void adjustCursorHorizontally(int amount)
    {
        if (!canMoveCursor)
        {
            return;
        }

        switch (index)
        {
            case 0:
                index = 4;
                break;
            case 1:
                index = 5;
                break;
            case 2:
                index = 6;
                break;
            case 3:
                index = 7;
                break;
            case 4:
                index = 0;
                break;
            case 5:
                index = 1;
                break;
            case 6:
                index = 2;
                break;
            case 7:
                index = 3;
                break;
            case 8:
                break;
            default:
                break;
        }

        StartCoroutine(cooldown());
        setButtonStates();

    }

    public void handleSelect()
    {
        switch (index)
        {
            case 0:
                abilityPanelManager.abilityOneClicked();
                break;
            case 1:
                abilityPanelManager.abilityTwoClicked();
                break;
            case 2:
                abilityPanelManager.abilityThreeClicked();
                break;
            case 3:
                abilityPanelManager.abilityFourClicked();
                break;
            case 4:
                abilityPanelManager.removeSkill(1);
                break;
            case 5:
                abilityPanelManager.removeSkill(2);
                break;
            case 6:
                abilityPanelManager.removeSkill(3);
                break;
            case 7:
                abilityPanelManager.removeSkill(4);
                break;
            case 8:
                abilityPanelManager.doneButtonPressed();
                break;
            default:
                // Moves never produce an index outside 0-8, so this only fires if index is changed
                // some other way.
                throw new System.Exception("Index out of range!");
        }
    }

    public void handleCancel()
    {
        abilityPanelManager.doneButtonPressed();
    }

    void setButtonStates()
    {
        // Every text is reset to the unselected colour first, so exactly one button ends up
        // highlighted.
        for (int x = 0; x < buttonTexts.Count; x++)
        {
            buttonTexts[x].color = dataHolder.unselectedColor;
        }
        buttonTexts[index].color = dataHolder.selectedColor;

    }

    /// <summary>
    /// Uses realtime seconds, so Time.timeScale does not stretch or freeze the cooldown.
    /// </summary>
    IEnumerator cooldown()
    {
        canMoveCursor = false;
        yield return new WaitForSecondsRealtime(0.15f);
        canMoveCursor = true;
    }
}
