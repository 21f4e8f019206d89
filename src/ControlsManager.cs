/*
 * Runs the controls screen, where nine buttons each stand for one input action, numbered 0 (thrust
 * up) to 8 (boost). Clicking a button starts an interactive Input System rebind on that action's
 * first binding. When the rebind completes, the button label is updated, the new path is saved
 * through MainMenuControlPlayerPrefs, and any other action already using that path is cleared to a
 * placeholder. At startup, MainMenuControlPlayerPrefs pushes saved paths in through
 * setValueFromPrefs, and the default button reapplies fixed keyboard and mouse paths.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ControlsManager : MonoBehaviour
{
    /// <summary>
    /// Shown with a prompt while a rebind waits for a key, and hidden again by finishedRebind and
    /// rebindCanceled.
    /// </summary>
    public GameObject inputPanel;
    public TextMeshProUGUI inputText;
    public Button thrustUpButton;
    public Button thrustDownButton;
    public Button thrustLeftButton;
    public Button thrustRightButton;
    public Button abilityOneButton;
    public Button abilityTwoButton;
    public Button abilityThreeButton;
    public Button abilityFourButton;
    public Button boostButton;
    /// <summary>
    /// These three menu buttons are hidden while a rebind listens and shown again when it completes
    /// or is cancelled.
    /// </summary>
    public GameObject doneButton;
    public GameObject defaultButton;
    public GameObject controllerButton;
    /// <summary>
    /// controllerButtonClicked toggles these two holders, so after each click exactly one of them
    /// is active.
    /// </summary>
    public GameObject controllerUiHolder;
    public GameObject keyboardUiHolder;

    /// <summary>
    /// Each action is tied to an id from 0 to 8, and only binding index 0 of each action is ever
    /// read or overridden here.
    /// </summary>
    [SerializeField] private InputActionReference thrustUpAction;
    [SerializeField] private InputActionReference thrustDownAction;
    [SerializeField] private InputActionReference thrustLeftAction;
    [SerializeField] private InputActionReference thrustRightAction;
    [SerializeField] private InputActionReference abilityOneAction;
    [SerializeField] private InputActionReference abilityTwoAction;
    [SerializeField] private InputActionReference abilityThreeAction;
    [SerializeField] private InputActionReference abilityFourAction;
    [SerializeField] private InputActionReference boostAction;
    /// <summary>
    /// Created by listenForInput and disposed in finishedRebind or rebindCanceled, whichever
    /// callback fires.
    /// </summary>
    private InputActionRebindingExtensions.RebindingOperation rebindingOperation;
    
    /// <summary>
    /// Built in id order, so a list index equals the id used by the switch helpers.
    /// checkDoubleInputSet depends on this match.
    /// </summary>
    private List<InputActionReference> inputActions;

    /// <summary>
    /// Assigned in Start, so saving (setNewValueInPrefs, defaultButtonClicked) needs Start to have
    /// run first. setValueFromPrefs does not touch this field.
    /// </summary>
    private MainMenuControlPlayerPrefs playerPrefs;

    void Awake()
    {
        setButtonListeners();
        defaultButton.GetComponent<Button>().onClick.AddListener(defaultButtonClicked);
        controllerButton.GetComponent<Button>().onClick.AddListener(controllerButtonClicked);
    }

    void Start()
    {
        playerPrefs = gameObject.GetComponent<MainMenuControlPlayerPrefs>();
    }

    /// <summary>
    /// Maps a prefs key to its action and id, applies the path, and refreshes the label. A key
    /// matching no case changes no binding, but the list is still rebuilt.
    /// </summary>
    public void setValueFromPrefs(string control, string value)
    {
        switch (control)
        {
            case MainMenuControlPlayerPrefs.thrustUp:
                setInputDirectly(thrustUpAction, value, 0);
                break;
            case MainMenuControlPlayerPrefs.thrustDown:
                setInputDirectly(thrustDownAction, value, 1);
                break;
            case MainMenuControlPlayerPrefs.thrustLeft:
                setInputDirectly(thrustLeftAction, value, 2);
                break;
            case MainMenuControlPlayerPrefs.thrustRight:
                setInputDirectly(thrustRightAction, value, 3);
                break;
            case MainMenuControlPlayerPrefs.abilityOne:
                setInputDirectly(abilityOneAction, value, 4);
                break;
            case MainMenuControlPlayerPrefs.abilityTwo:
                setInputDirectly(abilityTwoAction, value, 5);
                break;
            case MainMenuControlPlayerPrefs.abilityThree:
                setInputDirectly(abilityThreeAction, value, 6);
                break;
            case MainMenuControlPlayerPrefs.abilityFour:
                setInputDirectly(abilityFourAction, value, 7);
                break;
            case MainMenuControlPlayerPrefs.boost:
                setInputDirectly(boostAction, value, 8);
                break;
        }
        
        setInputList();
    }
    

    /// <summary>
    /// Rebuilds inputActions first, so checkDoubleInputSet sees all nine actions once this rebind
    /// completes.
    /// </summary>
    void listenForInput(int inputId)
    {
        setInputList();
        inputPanel.SetActive(true);
        inputText.text = "press key to map to " + getStringFromInputId(inputId);
        doneButton.SetActive(false);
        defaultButton.SetActive(false);
        controllerButton.SetActive(false);

        // Unknown ids throw here, before any rebind starts.
        InputActionReference actionBeingSet = getInputActionFromId(inputId);
        // After a control matches, the rebind waits 0.1 s for a better candidate. Escape cancels
        // it and routes to rebindCanceled instead of binding Escape.
        rebindingOperation = actionBeingSet.action.PerformInteractiveRebinding().OnMatchWaitForAnother(0.1f)
            .WithCancelingThrough("<Keyboard>/escape").OnComplete(operation => finishedRebind(inputId)).OnCancel(
                operation => rebindCanceled()).Start();
    }

    /// <summary>
    /// Overrides binding 0 with the given path and reads back its effectivePath, so the label shows
    /// the binding now in force. It does not write to PlayerPrefs; callers that need persistence
    /// save separately.
    /// </summary>
    private void setInputDirectly(InputActionReference action, string value, int id)
    {
        action.action.ApplyBindingOverride(0, value);
        string setInput = InputControlPath.ToHumanReadableString(
                action.action.bindings[0].effectivePath,
                InputControlPath.HumanReadableStringOptions.OmitDevice);

        setButtonText(getButtonTextFromId(id), getStringFromInputId(id) + ": ", setInput);
    }

    /// <summary>
    /// Restores the menu, updates the label from binding 0, saves the new path, then clears
    /// duplicates. The save must come first so the duplicate pass can overwrite the other action's
    /// stored value afterwards.
    /// </summary>
    private void finishedRebind(int inputId)
    {
        inputPanel.SetActive(false);
        doneButton.SetActive(true);
        defaultButton.SetActive(true);
        controllerButton.SetActive(true);

        InputActionReference actionBeingSet = getInputActionFromId(inputId);
        var bindingIndex = actionBeingSet.action.GetBindingIndexForControl(actionBeingSet.action.controls[0]);

        string setInput = InputControlPath.ToHumanReadableString(
            actionBeingSet.action.bindings[0].effectivePath,
            InputControlPath.HumanReadableStringOptions.OmitDevice);

        rebindingOperation.Dispose();
        setButtonText(getButtonTextFromId(inputId), getStringFromInputId(inputId )+ ": ", setInput);
        setNewValueInPrefs(actionBeingSet, actionBeingSet.action.bindings[0].effectivePath);
        // Runs after the new binding is stored, so any other action on the same path is reset to
        // the placeholder, both in the game and in prefs.
        checkDoubleInputSet(inputId, actionBeingSet.action.bindings[0].effectivePath);
    }

    private void rebindCanceled()
    {
        rebindingOperation.Dispose();
        inputPanel.SetActive(false);
        doneButton.SetActive(true);
        defaultButton.SetActive(true);
        controllerButton.SetActive(true);
    }

    /// <summary>
    /// Writes "label: key" to the button. A readable name of exactly "[" is treated as the unset
    /// marker, so the placeholder path "&lt;Keyboard&gt;/[" displays as, for example, "boost: NOT
    /// SET!".
    /// </summary>
    void setButtonText(TextMeshProUGUI textMesh, string preText, string newInput)
    {
        if (newInput == "[")
        {
            newInput = preText + "NOT SET!";
        }
        else
        {
            newInput = preText + newInput;
        }
        
        
        textMesh.text = newInput;
    }

    /// <summary>
    /// Ids passed here must match the order in getInputActionFromId and getButtonTextFromId, or a
    /// click would rebind the wrong action.
    /// </summary>
    void setButtonListeners()
    {
        thrustUpButton.onClick.AddListener(
            () => { listenForInput(0); });

        thrustDownButton.onClick.AddListener(
            () => { listenForInput(1); });
        
        thrustLeftButton.onClick.AddListener(
            () => { listenForInput(2); });
        
        thrustRightButton.onClick.AddListener(
            () => { listenForInput(3); });
        
        abilityOneButton.onClick.AddListener(
            () => { listenForInput(4); });
        
        abilityTwoButton.onClick.AddListener(
            () => { listenForInput(5); });
        
        abilityThreeButton.onClick.AddListener(
            () => { listenForInput(6); });
        
        abilityFourButton.onClick.AddListener(
            () => { listenForInput(7); });
        
        boostButton.onClick.AddListener(
            () => { listenForInput(8); });

    }

    /// <summary>
    /// Unlike the other id switches, an unknown id returns "error" rather than throwing, so it only
    /// shows up as wrong text.
    /// </summary>
    string getStringFromInputId(int inputId)
    {
        switch (inputId)
        {
            case 0:
                return "thrust up";
            case 1:
                return "thrust down";
            case 2:
                return "thrust left";
            case 3:
                return "thrust right";
            case 4:
                return "ability one";
            case 5:
                return "ability two";
            case 6:
                return "ability three";
            case 7:
                return "ability four";
            case 8:
                return "boost";
            default:
                return "error";

        }
    }

    InputActionReference getInputActionFromId(int id)
    {
        switch (id)
        {
            case 0:
                return thrustUpAction;
            case 1:
                return thrustDownAction;
            case 2:
                return thrustLeftAction;
            case 3:
                return thrustRightAction;
            case 4:
                return abilityOneAction;
            case 5:
                return abilityTwoAction;
            case 6:
                return abilityThreeAction;
            case 7:
                return abilityFourAction;
            case 8:
                return boostAction;
            default:
                throw new System.Exception("Unknown action");
        }

    }

    /// <summary>
    /// Takes the first TextMeshProUGUI found under the button, so each button needs its label as
    /// that component.
    /// </summary>
    TextMeshProUGUI getButtonTextFromId(int id)
    {


        switch (id)
        {
            case 0:
                return thrustUpButton.GetComponentInChildren<TextMeshProUGUI>();
            case 1:
                return thrustDownButton.GetComponentInChildren<TextMeshProUGUI>();
            case 2:
                return thrustLeftButton.GetComponentInChildren<TextMeshProUGUI>();
            case 3:
                return thrustRightButton.GetComponentInChildren<TextMeshProUGUI>();
            case 4:
                return abilityOneButton.GetComponentInChildren<TextMeshProUGUI>();
            case 5:
                return abilityTwoButton.GetComponentInChildren<TextMeshProUGUI>();
            case 6:
                return abilityThreeButton.GetComponentInChildren<TextMeshProUGUI>();
            case 7:
                return abilityFourButton.GetComponentInChildren<TextMeshProUGUI>();
            case 8:
                return boostButton.GetComponentInChildren<TextMeshProUGUI>();
            default:
                throw new System.Exception("unknown button");
        }
    }

    /// <summary>
    /// Finds the prefs key by comparing the reference against each of the nine fields. Anything
    /// else leaves control empty and throws before any write.
    /// </summary>
    void setNewValueInPrefs(InputActionReference action, string path)
    {
        string control = "";
        if (action == thrustUpAction)
        {
            control = MainMenuControlPlayerPrefs.thrustUp;
        }
        else if (action == thrustDownAction)
        {
            
            control = MainMenuControlPlayerPrefs.thrustDown;
        }
        else if (action == thrustLeftAction)
        {
            
            control = MainMenuControlPlayerPrefs.thrustLeft;
        }
        else if (action == thrustRightAction)
        {
           
            control = MainMenuControlPlayerPrefs.thrustRight;
        }
        else if (action == abilityOneAction)
        {
            
            control = MainMenuControlPlayerPrefs.abilityOne;
        }
        else if (action == abilityTwoAction)
        {
            
            control = MainMenuControlPlayerPrefs.abilityTwo;
        }
        else if (action == abilityThreeAction)
        {
            
            control = MainMenuControlPlayerPrefs.abilityThree;
        }
        else if (action == abilityFourAction)
        {
            
            control = MainMenuControlPlayerPrefs.abilityFour;
        }
        else if (action == boostAction)
        {
            
            control = MainMenuControlPlayerPrefs.boost;
        }

        if (control == "")
        {
            throw new System.Exception("Unknown control");
        }
        
        playerPrefs.setNewValue(control, path);
    }

    /// <summary>
    /// Recreated on each call in id order 0–8, so list indices stay aligned with ids.
    /// </summary>
    void setInputList()
    {
        inputActions = new List<InputActionReference>();
        inputActions.Clear();
        inputActions.Add(thrustUpAction);
        inputActions.Add(thrustDownAction);
        inputActions.Add(thrustLeftAction);
        inputActions.Add(thrustRightAction);
        inputActions.Add(abilityOneAction);
        inputActions.Add(abilityTwoAction);
        inputActions.Add(abilityThreeAction);
        inputActions.Add(abilityFourAction);
        inputActions.Add(boostAction);

    }

    /// <summary>
    /// Scans all nine actions for the path just set and clears every other action that shares it.
    /// For example, binding thrust up (0) to "&lt;Keyboard&gt;/s" finds thrust down (1) at the same
    /// path, so id 1 is set to "&lt;Keyboard&gt;/[" and that value is saved.
    /// </summary>
    void checkDoubleInputSet(int inputIdJustSet, string pathJustSet)
    {
        for (int i = 0; i < inputActions.Count; i++)
        {
            if (inputActions[i].action.bindings[0].effectivePath == pathJustSet && i != inputIdJustSet)
            {
                setInputDirectly(inputActions[i],"<Keyboard>/[", i);
                setNewValueInPrefs(inputActions[i], "<Keyboard>/[");
            }
        }
    }

    /// <summary>
    /// Uses the same paths as MainMenuControlPlayerPrefs.getDefaultControl and resetToDefault.
    /// Labels and bindings change here, and the stored values are reset by the last call.
    /// </summary>
    void defaultButtonClicked()
    {
        setInputDirectly(thrustUpAction, "<Keyboard>/w", 0);
        setInputDirectly(thrustDownAction, "<Keyboard>/s", 1);
        setInputDirectly(thrustLeftAction, "<Keyboard>/a", 2);
        setInputDirectly(thrustRightAction, "<Keyboard>/d", 3);
        setInputDirectly(abilityOneAction, "<Mouse>/leftButton", 4);
        setInputDirectly(abilityTwoAction, "<Mouse>/rightButton", 5);
        setInputDirectly(abilityThreeAction, "<Keyboard>/q", 6);
        setInputDirectly(abilityFourAction, "<Keyboard>/e", 7);
        setInputDirectly(boostAction, "<Keyboard>/space", 8);
        
        playerPrefs.resetToDefault();
    }

    /// <summary>
    /// Flips between the controller and keyboard views based only on whether the controller view is
    /// active.
    /// </summary>
    void controllerButtonClicked()
    {
        if (controllerUiHolder.activeSelf)
        {
            controllerUiHolder.SetActive(false);
            keyboardUiHolder.SetActive(true);
        }
        else
        {
            controllerUiHolder.SetActive(true);
            keyboardUiHolder.SetActive(false);
        }
    }
}
