/*
 * Drives cursor navigation of the shop screen. A single index selects among the shop items (0–4)
 * and the reroll, all-stats, reorder and continue options (5–8). onQuestButton overrides the index
 * to select the quest reroll button. Each move method changes the index or the flag, repaints
 * colours through setButtonStates and starts a short cooldown. selectPressed sends the current
 * selection to ShopManager or QuestManager.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ShopButtonManager : MonoBehaviour
{
    public List<TextMeshProUGUI> shopTexts;
    public List<TextMeshProUGUI> shopOptionTexts;
    public TextMeshProUGUI questButtonText;
    private int index;
    private bool onQuestButton;

    private bool canMoveCursor;

    private List<TextMeshProUGUI> allTexts;

    private AllStatsPanelManager allStatsPanelManager;
    private ShopManager shopManager;
    private QuestManager questManager;
    private DataHolder dataHolder;

    void Awake()
    {
        canMoveCursor = true;
        onQuestButton = false;
    }

    void Start()
    {
        allStatsPanelManager = ClassManager.instance.allStatsPanelManager;
        shopManager = ClassManager.instance.shopManager;
        questManager = ClassManager.instance.questManager;
        dataHolder = ClassManager.instance.dataHolder;
        
        // allTexts must be built before setButtonStates, which resets every text in it.
        setAllTexts();
        setButtonStates();
    }

    /// <summary>
    /// Every text is reset to the unselected colour first, so only the chosen one stays
    /// highlighted. The quest button takes priority over index. An index below shopTexts.Count
    /// lights that item, and indexes 5–8 light shopOptionTexts 0–3.
    /// </summary>
    public void setButtonStates()
    {
        for(int i = 0; i < allTexts.Count; i++)
        {
            allTexts[i].color = dataHolder.unselectedColor;
        }

        if(onQuestButton)
        {
            questButtonText.color = dataHolder.selectedColor;
            return;
        }

        if(index < shopTexts.Count)
        {
            shopTexts[index].color = dataHolder.selectedColor;
            return;
        }

        switch(index)
        {
            case 5:
                shopOptionTexts[0].color = dataHolder.selectedColor;
            break;
            case 6:
                shopOptionTexts[1].color = dataHolder.selectedColor;
            break;
            case 7:
                shopOptionTexts[2].color = dataHolder.selectedColor;
            break;
            case 8:
                shopOptionTexts[3].color = dataHolder.selectedColor;
            break;
            default:
                Debug.LogError("Something went wrong");
            break;
        }
    }

    /// <summary>
    /// The two jumps between option 8 and the quest button run before the cooldown check. Entering
    /// the quest button this way sets index to 0, so a later horizontal move back lands on item 0.
    /// </summary>
    public void adjustCursorVertically(int amount)
    {
        if(index == 8 && amount < 0)
        {
            index = 0;
            onQuestButton = true;
            setButtonStates();
            StartCoroutine(cooldown());
            return;
        }
        else if(amount > 0 && onQuestButton)
        {
            index = 8;
            onQuestButton = false;
            setButtonStates();
            StartCoroutine(cooldown());
            return;
        }



        // Vertical moves only cycle indexes 0–5, wrapping 5 to 0 and below 0 to 5; options 6–8 are
        // reached horizontally. On the quest button only a downward move leaves it, as above.
        if(!canMoveCursor || index > 5 || onQuestButton)
        {
            return;
        }

        if(amount > 0)
        {
            index = index + 1;
        }
        else if(amount < 0)
        {
            index = index - 1;
        }

        // For example, a positive move from 5 gives 6, which wraps to 0.
        if(index == 6)
        {
            index = 0;
        }
        else if(index < 0)
        {
            index = 5;
        }

        setButtonStates();
        StartCoroutine(cooldown());
    }

    public void adjustCursorHorizontally(int amount)
    {
        if(!canMoveCursor)
        {
            return;
        }

        // From an item (index below 5), a positive move goes to the quest button and keeps the
        // index, so a negative move returns to the same item. From the options, it steps through
        // 5–8.
        if(amount > 0)
        {
            if(index < 5)
            {
                onQuestButton = true;
                setButtonStates();
                StartCoroutine(cooldown());
                return;
            }

            index++;
        }
        else
        {
            
            if(onQuestButton)
            {
                onQuestButton = false;
                // Coming from an option, the cursor returns to item 0 instead.
                if(index > 4)
                {
                    index = 0;
                }
                setButtonStates();
                StartCoroutine(cooldown());
                return;
            }
            else if(index < 5)
            {
                // Nothing lies left of the items, so the cursor stays on them.
                return;
            }
            else
            {
                index--;
            }
        }

        // Options wrap: 8 plus one gives 9, which goes to 5, and 5 minus one gives 4, which goes
        // to 8.
        if(index > 8)
        {
            index = 5;
        }
        else if(index < 5)
        {
            index = 8;
        }

        setButtonStates();
        StartCoroutine(cooldown());
    }

    public void selectPressed()
    {
        if(onQuestButton)
        {
            questManager.reRollQuestButtonPressed();
            return;
        }
        
        // Indexes 0–4 buy that shop slot; indexes 5–8 trigger reroll, all stats, reorder and
        // continue.
        switch(index)
        {
            case 0:
                shopManager.purchaseByIndex(0);
            break;
            case 1:
                shopManager.purchaseByIndex(1);
            break;
            case 2:
                shopManager.purchaseByIndex(2);
            break;
            case 3:
                shopManager.purchaseByIndex(3);
            break;
            case 4:
                shopManager.purchaseByIndex(4);
            break;
            case 5:
                shopManager.reRollButtonPressed();
            break;
            case 6:
                shopManager.allStatsButtonPressed();
            break;
            case 7:
                shopManager.reOrderButtonPressed();
            break;
            case 8:
                shopManager.continueButtonPressed();
            break;
        }
    }

    public void onCancelPressed()
    {
        // Does the same as selecting the continue option.
        shopManager.continueButtonPressed();
    }

    /// <summary>
    /// Uses a real-time wait, so it runs even when Time.timeScale is 0. It blocks the moves gated
    /// by canMoveCursor for 0.15 seconds after each move.
    /// </summary>
    IEnumerator cooldown()
    {
        canMoveCursor = false;
        yield return new WaitForSecondsRealtime(0.15f);
        canMoveCursor = true;
    }

    /// <summary>
    /// The order is items, then options, then the quest button.
    /// </summary>
    private void setAllTexts()
    {
        allTexts = new List<TextMeshProUGUI>();

        for(int i = 0; i < shopTexts.Count; i++)
        {
            allTexts.Add(shopTexts[i]);
        }

        for(int i = 0; i < shopOptionTexts.Count; i++)
        {
            allTexts.Add(shopOptionTexts[i]);
        }

        allTexts.Add(questButtonText);
    }
}
