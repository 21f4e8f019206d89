/*
 * Shows the four equipped ability slots held by PlayerAbilityController and lets the player
 * rearrange or remove them. Clicking a filled slot with nothing held lifts its Upgrade into
 * heldUpgrade and leaves an empty Upgrade in the slot. Clicking while holding either swaps with a
 * filled slot, so the hold continues, or drops into an empty slot, which ends the hold. The done
 * button refuses to close while something is held. After each change initAbilityHolders rewrites
 * the holder texts, and the swap button labels switch between "Set" and "Swap".
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

public class AbilityPanelManager : MonoBehaviour
{

    public GameObject panel;
    public GameObject doneButton;
    public GameObject abilityHolderOne;
    public GameObject abilityHolderTwo;
    public GameObject abilityHolderThree;
    public GameObject abilityHolderFour;

    public Button removeButtonOne;
    public Button removeButtonTwo;
    public Button removeButtonThree;
    public Button removeButtonFour;

    public Button swapButtonOne;
    public Button swapButtonTwo;
    public Button swapButtonThree;
    public Button swapButtonFour;

    //Swapping
    bool holdingUpgrade;
    /// <summary>
    /// While holdingUpgrade is true, this upgrade sits in none of the controller's four slots, so
    /// this field is its only reference here.
    /// </summary>
    Upgrade heldUpgrade;

    ShopManager shopManager;
    PlayerAbilityController abilityController;
    SFXManager sfxManager;

    /// <summary>
    /// Listeners are wired in Awake and the managers are fetched in Start. The remove buttons use
    /// lambdas to pass 1-based slot numbers.
    /// </summary>
    private void Awake()
    {

        doneButton.GetComponent<Button>().onClick.AddListener(doneButtonPressed);

        swapButtonOne.onClick.AddListener(abilityOneClicked);
        swapButtonTwo.onClick.AddListener(abilityTwoClicked);
        swapButtonThree.onClick.AddListener(abilityThreeClicked);
        swapButtonFour.onClick.AddListener(abilityFourClicked);

        removeButtonOne.onClick.AddListener(() => { removeSkill(1); });
        removeButtonTwo.onClick.AddListener(() => { removeSkill(2); });
        removeButtonThree.onClick.AddListener(() => { removeSkill(3); });
        removeButtonFour.onClick.AddListener(() => { removeSkill(4); });
    }
    void Start()
    {
        shopManager = ClassManager.instance.shopManager;
        abilityController = ClassManager.instance.playerAbilityController;
        sfxManager = ClassManager.instance.sfxManager;
    }

    /// <summary>
    /// Holders are filled every time the panel opens, so they reflect the controller's current
    /// slots.
    /// </summary>
    public void showPanel()
    {
        panel.SetActive(true);
        initAbilityHolders();
        abilityController.hideAbilityUi();

    }

    public void doneButtonPressed()
    {
        sfxManager.playGenericMenuSound();
        // The menu sound plays before this check. Closing is refused while an upgrade is lifted,
        // because it is in no slot.
        if (holdingUpgrade)
        {
            Debug.Log("Currently holding something.");
            return;
        }
        // The controller's ability UI is refreshed before it is shown again, so it picks up any
        // swaps or removals made here. Control is handed back to the shop before that.
        abilityController.refreshAbilityUi();
        panel.SetActive(false);
        shopManager.returnFromSubPanel();
        abilityController.showAbilityUi();
    }

    private void initAbilityHolders()
    {
        setAbilityHolder(abilityController.abilityOne, abilityHolderOne, 0);
        setAbilityHolder(abilityController.abilityTwo, abilityHolderTwo, 1);
        setAbilityHolder(abilityController.abilityThree, abilityHolderThree, 2);
        setAbilityHolder(abilityController.abilityFour, abilityHolderFour, 3);



    }

    /// <summary>
    /// Each holder's first three children must carry, in order, texts for the input, the name and
    /// the cooldown. An empty slot still shows its upgradeName but gets a blank cooldown line.
    /// </summary>
    void setAbilityHolder(Upgrade upgrade, GameObject holder, int position)
    {


        TextMeshProUGUI inputs = holder.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI upgradeName = holder.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI cooldown = holder.transform.GetChild(2).GetComponent<TextMeshProUGUI>();

        inputs.text = getInputText(position);
        upgradeName.text = upgrade.upgradeName;
        if (upgrade.ability == Ability.None)
        {
            cooldown.text = "";
            return;
        }
        cooldown.text = "Cooldown: " + upgrade.cooldown + "s";
    }

    private string getInputText(int position)
    {
        // position is zero-based but getAbilityText takes a 1-based slot, so holder 0 asks for
        // slot 1.
        return abilityController.getAbilityText(position + 1);


    }

    /// <summary>
    /// Example: holding A while slot one has B leaves A in the slot, with B held and the hold still
    /// on. Holding A over an empty slot one places A and ends the hold. Holding nothing over an
    /// empty slot only plays the sound and refreshes the labels. The other three slot handlers
    /// follow the same steps for their own slots.
    /// </summary>
    public void abilityOneClicked()
    {
        sfxManager.playGenericMenuSound();
        if (holdingUpgrade)
        {
            if (abilityController.abilityOne.ability != Ability.None)
            {
                //Set slot to held piece
                Upgrade temp = abilityController.abilityOne;
                abilityController.abilityOne = heldUpgrade;

                //Set held piece to temp
                heldUpgrade = temp;

            }
            else
            {
                // Only a drop into an empty slot ends the hold. heldUpgrade is replaced with a
                // fresh empty Upgrade.
                holdingUpgrade = false;
                abilityController.abilityOne = heldUpgrade;
                heldUpgrade = new Upgrade();
            }

            initAbilityHolders();
        }
        else
        {
            if (abilityController.abilityOne.ability != Ability.None)
            {

                // Lifting does not change the ability count. The upgrade only moves from the slot
                // into heldUpgrade.
                heldUpgrade = abilityController.abilityOne;

                //Set held object
                holdingUpgrade = true;

                //Set a to nothing
                abilityController.abilityOne = new Upgrade();

                initAbilityHolders();
            }
        }

        setSwapButtonStates();

    }

    /// <summary>
    /// Same pick-up, swap and drop steps as slot one, applied to abilityTwo.
    /// </summary>
    public void abilityTwoClicked()
    {
        sfxManager.playGenericMenuSound();
        if (holdingUpgrade)
        {
            if (abilityController.abilityTwo.ability != Ability.None)
            {
                //Set slot to held piece
                Upgrade temp = abilityController.abilityTwo;
                abilityController.abilityTwo = heldUpgrade;

                //Set held piece to temp
                heldUpgrade = temp;

            }
            else
            {
                holdingUpgrade = false;
                abilityController.abilityTwo = heldUpgrade;
                heldUpgrade = new Upgrade();
            }

            initAbilityHolders();
        }
        else
        {
            if (abilityController.abilityTwo.ability != Ability.None)
            {

                heldUpgrade = abilityController.abilityTwo;

                //Set held object
                holdingUpgrade = true;

                //Set a to nothing
                abilityController.abilityTwo = new Upgrade();

                initAbilityHolders();
            }
        }

        setSwapButtonStates();

    }

    /// <summary>
    /// Same pick-up, swap and drop steps as slot one, applied to abilityThree.
    /// </summary>
    public void abilityThreeClicked()
    {
        sfxManager.playGenericMenuSound();
        if (holdingUpgrade)
        {
            if (abilityController.abilityThree.ability != Ability.None)
            {
                //Set slot to held piece
                Upgrade temp = abilityController.abilityThree;
                abilityController.abilityThree = heldUpgrade;

                //Set held piece to temp
                heldUpgrade = temp;

            }
            else
            {
                holdingUpgrade = false;
                abilityController.abilityThree = heldUpgrade;
                heldUpgrade = new Upgrade();
            }

            initAbilityHolders();
        }
        else
        {
            if (abilityController.abilityThree.ability != Ability.None)
            {

                heldUpgrade = abilityController.abilityThree;

                //Set held object
                holdingUpgrade = true;

                //Set a to nothing
                abilityController.abilityThree = new Upgrade();

                initAbilityHolders();
            }
        }

        setSwapButtonStates();

    }

    /// <summary>
    /// Same pick-up, swap and drop steps as slot one, applied to abilityFour.
    /// </summary>
    public void abilityFourClicked()
    {
        sfxManager.playGenericMenuSound();
        if (holdingUpgrade)
        {
            if (abilityController.abilityFour.ability != Ability.None)
            {
                //Set slot to held piece
                Upgrade temp = abilityController.abilityFour;
                abilityController.abilityFour = heldUpgrade;

                //Set held piece to temp
                heldUpgrade = temp;

            }
            else
            {
                holdingUpgrade = false;
                abilityController.abilityFour = heldUpgrade;
                heldUpgrade = new Upgrade();
            }

            initAbilityHolders();
        }
        else
        {
            if (abilityController.abilityFour.ability != Ability.None)
            {

                heldUpgrade = abilityController.abilityFour;

                //Set held object
                holdingUpgrade = true;

                //Set a to nothing
                abilityController.abilityFour = new Upgrade();

                initAbilityHolders();
            }
        }

        setSwapButtonStates();

    }

    /// <summary>
    /// index is 1-based, matching the remove buttons and the button manager's indices 4-7. Only a
    /// filled slot is cleared and lowers the ability count by one, so removing an empty slot
    /// changes nothing but playing the sound.
    /// </summary>
    public void removeSkill(int index)
    {
        sfxManager.playGenericMenuSound();
        switch (index)
        {
            case 1:
                if (abilityController.abilityOne.ability != Ability.None)
                {
                    abilityController.abilityOne = new Upgrade();
                    abilityController.adjustAbilityCount(-1);
                    initAbilityHolders();
                }
                break;
            case 2:
                if (abilityController.abilityTwo.ability != Ability.None)
                {
                    abilityController.abilityTwo = new Upgrade();
                    abilityController.adjustAbilityCount(-1);
                    initAbilityHolders();
                }
                break;
            case 3:
                if (abilityController.abilityThree.ability != Ability.None)
                {
                    abilityController.abilityThree = new Upgrade();
                    abilityController.adjustAbilityCount(-1);
                    initAbilityHolders();
                }
                break;
            case 4:
                if (abilityController.abilityFour.ability != Ability.None)
                {
                    abilityController.abilityFour = new Upgrade();
                    abilityController.adjustAbilityCount(-1);
                    initAbilityHolders();
                }
                break;
            // Any value outside 1-4 is only logged, and no slot changes.
            default:
                Debug.Log("Unknown index!");
                break;
        }
    }

    /// <summary>
    /// The "Set" label shows that the next click places the held upgrade. The "Swap" label shows
    /// that it lifts one.
    /// </summary>
    void setSwapButtonStates()
    {
        if (holdingUpgrade)
        {
            swapButtonOne.GetComponentInChildren<TextMeshProUGUI>().text = "Set";
            swapButtonTwo.GetComponentInChildren<TextMeshProUGUI>().text = "Set";
            swapButtonThree.GetComponentInChildren<TextMeshProUGUI>().text = "Set";
            swapButtonFour.GetComponentInChildren<TextMeshProUGUI>().text = "Set";

        }
        else
        {
            swapButtonOne.GetComponentInChildren<TextMeshProUGUI>().text = "Swap";
            swapButtonTwo.GetComponentInChildren<TextMeshProUGUI>().text = "Swap";
            swapButtonThree.GetComponentInChildren<TextMeshProUGUI>().text = "Swap";
            swapButtonFour.GetComponentInChildren<TextMeshProUGUI>().text = "Swap";
        }
    }

}
