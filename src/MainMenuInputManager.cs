/*
 * Turns keyboard and controller menu input into main-menu actions by keeping a current MenuState
 * and one cursor index, highlighting the selected row and calling MainMenuButtonManager or
 * MainMenuLeaderBoardDisplayer for it. Direction handlers are gated by canMoveCursor, which the
 * cooldown coroutine clears for 0.15 seconds after each accepted move, so a held key steps once
 * per cooldown; select and cancel are not gated. setState is the only code here that changes
 * state, and it also resets the index to 0 and repaints that screen's highlight. Controller
 * handlers delegate to the keyboard ones, and select also records the input method in
 * InputMethodHolder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class MainMenuInputManager : MonoBehaviour
{
    /// <summary>
    /// Applied to the TextMeshPro text of the highlighted row, with unselectedColor on every other
    /// row of the same list.
    /// </summary>
    public Color selectedColor;
    public Color unselectedColor;

    /// <summary>
    /// Order must match handleSelectFromMainMenu: 0 start, 1 controls, 2 settings, 3 leaderboard, 4
    /// stats, 5 quit; each needs a TextMeshProUGUI in its children.
    /// </summary>
    public List<GameObject> mainMenuButtons;
    /// <summary>
    /// Rows by index: 0 sound effects, 1 music, 2 screen shake, 3 exit, as used by
    /// handleLeftSettings and handleRightSettings.
    /// </summary>
    public List<TextMeshProUGUI> settingsTexts;
    /// <summary>
    /// Rows by index: 0 previous page, 1 next page, 2 back, as used by handleSelectFromLeaderboard.
    /// </summary>
    public List<GameObject> leaderboardButtons;

    private MenuState state;
    /// <summary>
    /// Shared by all screens; its meaning depends on state, which is why setState resets it.
    /// </summary>
    private int index;
    /// <summary>
    /// Cleared by cooldown while a move is being paced, so input arriving in that window is
    /// dropped.
    /// </summary>
    private bool canMoveCursor;
    
    private MainMenuButtonManager mainMenuButtonManager;
    private MainMenuLeaderBoardDisplayer mainMenuLeaderBoardDisplayer;
    private InputMethodHolder inputMethodHolder;

    /// <summary>
    /// Set in Awake so input is accepted from the first frame.
    /// </summary>
    private void Awake() {
        canMoveCursor = true;
    }

    void Start()
    {
        mainMenuButtonManager = gameObject.GetComponent<MainMenuButtonManager>();
        mainMenuLeaderBoardDisplayer = gameObject.GetComponent<MainMenuLeaderBoardDisplayer>();

        // InputMethodHolder lives on the persistent object tagged SoundSettingsHolder, not on this
        // object.
        inputMethodHolder = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<InputMethodHolder>();

        // not sure we will do this forever, for now we re at the main menu at start
        state = MenuState.MainMenu;
        
    }

    /// <summary>
    /// Only the settings screen moves vertically; other screens still start the cooldown so every
    /// held direction is paced the same way.
    /// </summary>
    public void OnUpKeyboard() {

        if (!canMoveCursor) return;

        switch (state) {
            case MenuState.MainMenu:
            case MenuState.Controls:
                StartCoroutine(cooldown());
                break;
            case MenuState.Settings:
                adjustSettingsCursor(-1);
                // Jumps to the MainMenu case to reuse its cooldown start; C# does not allow
                // falling through after statements.
                goto case MenuState.MainMenu;
            case MenuState.Leaderboard:
                StartCoroutine(cooldown());
                break;
            case MenuState.Stats:
                StartCoroutine(cooldown());
                break;
            default:
                // Any MenuState value added later without a case here throws.
                throw new ArgumentOutOfRangeException();
        }

    }

    public void OnUpController() {
        OnUpKeyboard();
    }

    public void OnDownKeyboard() {

        if (!canMoveCursor) return;

        switch (state) {
            case MenuState.MainMenu:
            case MenuState.Controls:
                StartCoroutine(cooldown());
                break;
            case MenuState.Settings:
                adjustSettingsCursor(1);
                goto case MenuState.MainMenu;
            case MenuState.Leaderboard:
                StartCoroutine(cooldown());
                break;
            case MenuState.Stats:
                StartCoroutine(cooldown());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

    }

    public void OnDownController() {
        OnDownKeyboard();
    }

    /// <summary>
    /// Left moves the main menu row, lowers the selected setting, or steps to the previous
    /// leaderboard button.
    /// </summary>
    public void OnLeftKeyboard() {

        if (!canMoveCursor) return;


        switch (state) {
            case MenuState.MainMenu:
                adjustMainMenuCursor(-1);
                StartCoroutine(cooldown());
                break;
            case MenuState.Settings:
                handleLeftSettings();
                StartCoroutine(cooldown());
                break;
            case MenuState.Leaderboard:
                handleLeftLeaderboard();
                StartCoroutine(cooldown());
                break;
            case MenuState.Controls:
            case MenuState.Stats:
                StartCoroutine(cooldown());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

    }

    public void OnLeftController() {
        OnLeftKeyboard();
    }

    public void OnRightKeyboard() {

        if (!canMoveCursor) return;

        switch (state) {
            case MenuState.MainMenu:
                adjustMainMenuCursor(1);
                StartCoroutine(cooldown());
                break;
            case MenuState.Settings:
                handleRightSettings();
                StartCoroutine(cooldown());
                break;
            case MenuState.Leaderboard:
                handleRightLeaderboard();
                StartCoroutine(cooldown());
                break;
            case MenuState.Controls:
            case MenuState.Stats:
                StartCoroutine(cooldown());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

    }

    public void OnRightController() {
        OnRightKeyboard();
    }

    /// <summary>
    /// No cooldown check here, so select acts on every call.
    /// </summary>
    public void OnSelectKeyboard() {

        // Select and back actions are recorded as mouse input here; the controller path records
        // Controller after this, so this value holds only for keyboard selects.
        inputMethodHolder.setInputMethod(InputMethod.Mouse);

        switch (state) {
            case MenuState.MainMenu:
                handleSelectFromMainMenu();
                break;
            case MenuState.Controls:
                handleSelectFromControls();
                break;
            case MenuState.Settings:
                handleSelectFromSettings();
                break;
            case MenuState.Leaderboard:
                handleSelectFromLeaderboard();
                break;

            // should never happen in stats - should only be able to leave with back click
            case MenuState.Stats:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

    }

    public void OnSelectController() {
        OnSelectKeyboard();
        // Set after delegating, since the keyboard path records Mouse.
        inputMethodHolder.setInputMethod(InputMethod.Controller);
    }

    /// <summary>
    /// Each sub-screen's cancel goes back through the button manager; cancel is not paced by the
    /// cooldown.
    /// </summary>
    public void OnCancelKeyboard() {

        switch (state) {
            // should do nothing at main menu
            case MenuState.MainMenu:
                break;
            case MenuState.Controls:
                handleCancelFromControls();
                break;
            case MenuState.Settings:
                handleCancelFromSettings();
                break;
            case MenuState.Leaderboard:
                handleCancelFromLeaderboard();
                break;
            case MenuState.Stats:
                handleCancelFromStats();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

    }

    public void OnCancelController() {
        OnCancelKeyboard();
    }

    public void OnMouseClick() {
        inputMethodHolder.setInputMethod(InputMethod.Mouse);
    }

    /// <summary>
    /// Example: entering Leaderboard sets index 0 and highlights the previous-page button.
    /// </summary>
    public void setState(MenuState newState) {
        state = newState;

        // Without the reset, an index such as 5 from quit would point past the four settings rows
        // and throw when indexing settingsTexts.
        index = 0;

        switch (state) {
            case MenuState.MainMenu:
                setMainMenuButtonStates();
                break;
            case MenuState.Settings:
                setSettingsButtonStates();
                break;
            case MenuState.Leaderboard:
                setLeaderboardButtonStates();
                break;

            // i dont think we want to do anything in stats
            case MenuState.Controls:
            case MenuState.Stats:
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Indices outside 0 to 5 do nothing.
    /// </summary>
    private void handleSelectFromMainMenu() {
        switch (index) {
            case 0:
                mainMenuButtonManager.startButtonClicked();
                break;
            case 1:
                mainMenuButtonManager.controlsButtonClicked();
                break;
            case 2:
                mainMenuButtonManager.settingsButtonClicked();
                break;
            case 3:
                mainMenuButtonManager.leaderBoardButtonClicked();
                break;
            case 4:
                mainMenuButtonManager.statsButtonClicked();
                break;
            case 5:
                mainMenuButtonManager.quitButtonClicked();
                break;
        }
    }

    /// <summary>
    /// Wraps both ways; with six buttons, 5 + 1 gives 6, which is past 5, so it becomes 0, and 0 -
    /// 1 becomes 5.
    /// </summary>
    private void adjustMainMenuCursor(int amount) {
        index += amount;

        if (index > mainMenuButtons.Count - 1) {
            index = 0;
        } else if (index < 0) {
            index = mainMenuButtons.Count - 1;
        }

        setMainMenuButtonStates();
    }

    private void setMainMenuButtonStates() {
        // Clearing every row first leaves exactly one highlighted.
        foreach (var b in mainMenuButtons) b.GetComponentInChildren<TextMeshProUGUI>().color = unselectedColor;
        mainMenuButtons[index].GetComponentInChildren<TextMeshProUGUI>().color = selectedColor;
    }

    /// <summary>
    /// On the controls screen select and cancel both go back.
    /// </summary>
    private void handleSelectFromControls() {
        mainMenuButtonManager.backFromControlsClicked();
    }

    private void handleCancelFromControls() {
        mainMenuButtonManager.backFromControlsClicked();
    }

    /// <summary>
    /// Same wrap as the main menu, over the four settings rows.
    /// </summary>
    private void adjustSettingsCursor(int amount) {

        index += amount;

        if (index < 0) {
            index = settingsTexts.Count - 1;
        } else if (index > settingsTexts.Count - 1) {
            index = 0;
        }

        setSettingsButtonStates();
    }

    /// <summary>
    /// Screen shake toggles in both directions; left on row 3 (exit) does nothing.
    /// </summary>
    private void handleLeftSettings() {
        switch (index) {
            case 0:
                mainMenuButtonManager.sfxDownButtonPressed();
                break;
            case 1:
                mainMenuButtonManager.musicDownButtonPressed();
                break;
            case 2:
                mainMenuButtonManager.screenShakeButtonPressed();
                break;
        }
    }

    /// <summary>
    /// Right on row 3 leaves settings.
    /// </summary>
    private void handleRightSettings() {
        switch (index) {
            case 0:
                mainMenuButtonManager.sfxUpButtonPressed();
                break;
            case 1:
                mainMenuButtonManager.musicUpButtonPressed();
                break;
            case 2:
                mainMenuButtonManager.screenShakeButtonPressed();
                break;
            case 3:
                mainMenuButtonManager.exitSettingsButtonPressed();
                break;
        }
    }

    private void setSettingsButtonStates() {
        foreach (var b in settingsTexts) b.color = unselectedColor;
        settingsTexts[index].color = selectedColor;
    }

    /// <summary>
    /// Select reuses right, so it raises a level, toggles screen shake or exits, depending on the
    /// row.
    /// </summary>
    private void handleSelectFromSettings() {
        handleRightSettings();
    }

    private void handleCancelFromSettings() {
        mainMenuButtonManager.exitSettingsButtonPressed();
    }

    /// <summary>
    /// Leaderboard rows are laid out horizontally, so left and right move the cursor with
    /// wraparound, e.g. 0 - 1 gives 2.
    /// </summary>
    private void handleLeftLeaderboard() {
        index--;

        if (index < 0) {
            index = leaderboardButtons.Count - 1;
        }
        
        setLeaderboardButtonStates();
    }

    private void handleRightLeaderboard() {
        index++;
        
        if (index > leaderboardButtons.Count - 1) {
            index = 0;
        }
        
        setLeaderboardButtonStates(); 
    }

    /// <summary>
    /// Page changes keep the cursor where it is, so repeated selects keep paging.
    /// </summary>
    private void handleSelectFromLeaderboard() {
        switch (index) {
            case 0:
                mainMenuLeaderBoardDisplayer.prevPageClicked();
                break;
            case 1:
                mainMenuLeaderBoardDisplayer.nextPageClicked();
                break;
            case 2:
                mainMenuButtonManager.backLeaderBoardButtonPressed();
                break;
        }
    }

    private void handleCancelFromLeaderboard() {
        mainMenuButtonManager.backLeaderBoardButtonPressed();
    }

    private void setLeaderboardButtonStates() {
        foreach (var b in leaderboardButtons) b.GetComponentInChildren<TextMeshProUGUI>().color = unselectedColor;
        leaderboardButtons[index].GetComponentInChildren<TextMeshProUGUI>().color = selectedColor;
    }

    private void handleCancelFromStats() {
        mainMenuButtonManager.backFromStatsClicked();
    }

    /// <summary>
    /// Uses realtime seconds, so the wait is unaffected by Time.timeScale.
    /// </summary>
    private IEnumerator cooldown() {
        canMoveCursor = false;
        yield return new WaitForSecondsRealtime(0.15f);
        canMoveCursor = true;
    }
    
}
