/*
 * Stores each control binding in PlayerPrefs under a fixed key. On Awake it reads all nine keys
 * and pushes each path into the ControlsManager on the same GameObject. A key that is missing or
 * empty is first filled with its default path. The key constants also label the switch in
 * ControlsManager.setValueFromPrefs, and the default paths also appear in
 * ControlsManager.defaultButtonClicked, so both places must change together.
 */
using System;
using UnityEngine;

public class MainMenuControlPlayerPrefs : MonoBehaviour
{
    /// <summary>
    /// Fallback passed to PlayerPrefs.GetString to signal that the key was never written.
    /// </summary>
    public const string noValue = "NO_VALUE";
    public const string thrustLeft = "THRUST_LEFT";
    public const string thrustRight = "THRUST_RIGHT";
    public const string thrustUp = "THRUST_UP";
    public const string thrustDown = "THRUST_DOWN";
    public const string abilityOne = "ABILITY_ONE";
    public const string abilityTwo = "ABILITY_TWO";
    public const string abilityThree = "ABILITY_THREE";
    public const string abilityFour = "ABILITY_FOUR";
    public const string boost = "BOOST";
    
    ControlsManager controlsManager;

    /// <summary>
    /// ControlsManager must be on this GameObject, because getPlayerPrefs calls into it right away.
    /// </summary>
    void Awake()
    {
        controlsManager = gameObject.GetComponent<ControlsManager>();
        getPlayerPrefs();
    }

    public void setNewValue(string control, string value)
    {
        PlayerPrefs.SetString(control, value);
    }

    /// <summary>
    /// Writes the same nine paths that getDefaultControl returns. Bindings in the game are reset
    /// separately by ControlsManager.
    /// </summary>
    public void resetToDefault()
    {
        PlayerPrefs.SetString(MainMenuControlPlayerPrefs.thrustUp, "<Keyboard>/w");
        PlayerPrefs.SetString(MainMenuControlPlayerPrefs.thrustDown, "<Keyboard>/s");
        PlayerPrefs.SetString(MainMenuControlPlayerPrefs.thrustLeft, "<Keyboard>/a");
        PlayerPrefs.SetString(MainMenuControlPlayerPrefs.thrustRight, "<Keyboard>/d");
        PlayerPrefs.SetString(MainMenuControlPlayerPrefs.abilityOne, "<Mouse>/leftButton");
        PlayerPrefs.SetString(MainMenuControlPlayerPrefs.abilityTwo, "<Mouse>/rightButton");
        PlayerPrefs.SetString(MainMenuControlPlayerPrefs.abilityThree, "<Keyboard>/q");
        PlayerPrefs.SetString(MainMenuControlPlayerPrefs.abilityFour, "<Keyboard>/e");
        PlayerPrefs.SetString(MainMenuControlPlayerPrefs.boost, "<Keyboard>/space");
    }

    void getPlayerPrefs()
    {
        checkIfDefault(MainMenuControlPlayerPrefs.thrustUp, PlayerPrefs.GetString(MainMenuControlPlayerPrefs.thrustUp, MainMenuControlPlayerPrefs.noValue));
        checkIfDefault(MainMenuControlPlayerPrefs.thrustDown, PlayerPrefs.GetString(MainMenuControlPlayerPrefs.thrustDown, MainMenuControlPlayerPrefs.noValue));
        checkIfDefault(MainMenuControlPlayerPrefs.thrustLeft, PlayerPrefs.GetString(MainMenuControlPlayerPrefs.thrustLeft, MainMenuControlPlayerPrefs.noValue));
        checkIfDefault(MainMenuControlPlayerPrefs.thrustRight, PlayerPrefs.GetString(MainMenuControlPlayerPrefs.thrustRight, MainMenuControlPlayerPrefs.noValue));
        checkIfDefault(MainMenuControlPlayerPrefs.abilityOne, PlayerPrefs.GetString(MainMenuControlPlayerPrefs.abilityOne, MainMenuControlPlayerPrefs.noValue));
        checkIfDefault(MainMenuControlPlayerPrefs.abilityTwo, PlayerPrefs.GetString(MainMenuControlPlayerPrefs.abilityTwo, MainMenuControlPlayerPrefs.noValue));
        checkIfDefault(MainMenuControlPlayerPrefs.abilityThree, PlayerPrefs.GetString(MainMenuControlPlayerPrefs.abilityThree, MainMenuControlPlayerPrefs.noValue));
        checkIfDefault(MainMenuControlPlayerPrefs.abilityFour, PlayerPrefs.GetString(MainMenuControlPlayerPrefs.abilityFour, MainMenuControlPlayerPrefs.noValue));
        checkIfDefault(MainMenuControlPlayerPrefs.boost, PlayerPrefs.GetString(MainMenuControlPlayerPrefs.boost, MainMenuControlPlayerPrefs.noValue));
    }

    /// <summary>
    /// On the first run, GetString for "THRUST_UP" returns "NO_VALUE", so "&lt;Keyboard&gt;/w" is
    /// stored and applied. A stored path is applied as it is.
    /// </summary>
    void checkIfDefault(string control, string value)
    {
        if (value == MainMenuControlPlayerPrefs.noValue || value == "")
        {
            PlayerPrefs.SetString(control, getDefaultControl(control));
            controlsManager.setValueFromPrefs(control,PlayerPrefs.GetString(control));
        }
        else
        {
            controlsManager.setValueFromPrefs(control,value);
        }
    }

    /// <summary>
    /// An unknown key throws, so only the nine constants may be passed.
    /// </summary>
    string getDefaultControl(string control)
    {
        switch (control)
        {
            case MainMenuControlPlayerPrefs.thrustUp:
                return "<Keyboard>/w";
            case MainMenuControlPlayerPrefs.thrustDown:
                return "<Keyboard>/s";
            case MainMenuControlPlayerPrefs.thrustLeft:
                return "<Keyboard>/a";
            case MainMenuControlPlayerPrefs.thrustRight:
                return "<Keyboard>/d";
            case MainMenuControlPlayerPrefs.abilityOne:
                return "<Mouse>/leftButton";
            case MainMenuControlPlayerPrefs.abilityTwo:
                return "<Mouse>/rightButton";
            case MainMenuControlPlayerPrefs.abilityThree:
                return "<Keyboard>/q";
            case MainMenuControlPlayerPrefs.abilityFour:
                return "<Keyboard>/e";
            case MainMenuControlPlayerPrefs.boost:
                return "<Keyboard>/space";
            default:
                throw new System.Exception("Unknown control string");
        }
        
        
    }
}
