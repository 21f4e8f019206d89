/*
 * Routes each player action (movement, abilities, aim, select, cancel, boost and rerolls) to
 * whichever screen the current inputType selects: the player while playing, or the pause, shop,
 * ability panel, stats, game over or score submit managers otherwise. Movement and ability actions
 * only flip held flags. FixedUpdate turns those flags into movement on the physics step, and
 * Update turns them into ability use each frame. Cancel moves between Playing and Paused and
 * clears every held flag, as opening the shop does, so nothing stays held across a screen change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Every action method switches on this value, so it decides which manager gets each input; a
    /// mode with no matching case ignores the action.
    /// </summary>
    public InputType inputType;

    private Camera cam;

    private bool hasEndedWave;

    /// <summary>
    /// These flags are flipped rather than set, so each stays on from one call of its action method
    /// until the next.
    /// </summary>
    private bool upHeld;
    private bool downHeld;
    private bool leftHeld;
    private bool rightHeld;
    private bool abilityOneHeld;
    private bool abilityTwoHeld;
    private bool abilityThreeHeld;
    private bool abilityFourHeld;

    /// <summary>
    /// The stick axes are written separately by horAimAction and vertAimAction, and Update zeroes
    /// the vector while it is inside the 0.25 dead zone.
    /// </summary>
    private Vector3 aimDirection;

    private GameObject player;
    private PlayerMovement playerMovement;
    private PlayerAbilityController abilityController;
    private EndWaveManager endWaveManager;
    private ShopManager shopManager;
    private PauseManager pauseManager;
    private UiManager uiManager;
    private PlayerDamageTaker playerDamageTaker;
    private CursorManager cursorManager;
    private PauseButtonManager pauseButtonManager;
    private ShopButtonManager shopButtonManager;
    private QuestManager questManager;
    private GameOverButtonManager gameOverButtonManager;
    private SubmitScoreButtonManager submitScoreButtonManager;
    private AllStatsPanelManager allStatsPanelManager;
    private AbilityPanelButtonManager abilityPanelButtonManager;

    void Awake()
    {
        cam = Camera.main;

        // Starting in Playing means movement and ability actions work before any screen changes
        // the mode.
        inputType = InputType.Playing;

        aimDirection = new Vector3();
        aimDirection = Vector3.zero;
    }

    void Start()
    {
        // ClassManager.instance must be set and its fields filled before this Start runs; a
        // missing reference only shows up later, as a null reference in the action method that
        // uses it.
        player = ClassManager.instance.player;
        abilityController = ClassManager.instance.playerAbilityController;
        playerMovement = ClassManager.instance.playerMovement;
        endWaveManager = ClassManager.instance.endWaveManager;
        shopManager = ClassManager.instance.shopManager;
        pauseManager = ClassManager.instance.pauseManager;
        uiManager = ClassManager.instance.uiManager;
        playerDamageTaker = ClassManager.instance.playerDamageTaker;
        cursorManager = ClassManager.instance.cursorManager;
        pauseButtonManager = ClassManager.instance.pauseButtonManager;
        shopButtonManager = ClassManager.instance.shopButtonManager;
        questManager = ClassManager.instance.questManager;
        gameOverButtonManager = ClassManager.instance.gameOverButtonManager;
        submitScoreButtonManager = ClassManager.instance.submitScoreButtonManager;
        allStatsPanelManager = ClassManager.instance.allStatsPanelManager;
        abilityPanelButtonManager = ClassManager.instance.abilityPanelButtonManager;
    }

    /// <summary>
    /// Up wins over down and left wins over right, so with both of a pair held only forward or
    /// turnLeft runs; at most one move and one turn happen per physics step.
    /// </summary>
    public void FixedUpdate()
    {
        if (inputType == InputType.Playing)
        {
            if (upHeld)
            {
                playerMovement.moveForward();
            } else if (downHeld) {
                playerMovement.moveBackward();
            }
            if (leftHeld)
            {
                playerMovement.turnLeft();
            }else if (rightHeld) {
                playerMovement.turnRight();
            }
        }
    }

    public void Update()
    {
        // Each held ability is tried every frame, and several can fire in the same frame, in the
        // order 1 to 4.
        if (inputType == InputType.Playing)
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
                uiManager.toggleFpsText();
            }

            if (abilityOneHeld)
            {
                abilityController.useAbility(1);
            }

            if (abilityTwoHeld)
            {
                abilityController.useAbility(2);
            }

            if (abilityThreeHeld)
            {
                abilityController.useAbility(3);
            }

            if (abilityFourHeld)
            {
                abilityController.useAbility(4);
            }

            // For example, an aim of (0.1, 0.2) has a magnitude of about 0.22 and is zeroed, while
            // (0.3, 0) is kept and sent on as aim.
            if(aimDirection.magnitude < 0.25f)
            {
                aimDirection = Vector3.zero;
            }

            // A stick inside the dead zone sends nothing, so the controller aim object is not
            // updated that frame.
            if(aimDirection.magnitude != 0)
            {
                //controller
                abilityController.setControllerAimObject(aimDirection);
            }
        }
    }

    /// <summary>
    /// This only changes the mode and leaves the held flags alone; cancelAction pairs it with
    /// resetAllActions.
    /// </summary>
    public void setInputType(InputType newType)
    {
        inputType = newType;
    }

    public void waveEnded()
    {
        hasEndedWave = true;
    }

    /// <summary>
    /// Clears the held state without changing inputType itself.
    /// </summary>
    public void shopOpened()
    {
        resetAllActions();

    }

    /// <summary>
    /// This only runs when started with StartCoroutine; hasEndedWave becomes false one second after
    /// the start.
    /// </summary>
    public IEnumerator newWaveStarted()
    {
        yield return new WaitForSeconds(1f);
        hasEndedWave = false;
    }



    /// <summary>
    /// In menus, up moves the cursor by -1 and down by +1; in Playing it flips the held flag that
    /// FixedUpdate reads.
    /// </summary>
    public void upAction()
    {
        switch (inputType)
        {
            case InputType.Paused:
                pauseButtonManager.adjustCursor(-1);
                break;
            case InputType.Shop:
                shopButtonManager.adjustCursorVertically(-1);
                break;
            case InputType.Shop_Ability_Panel:
                abilityPanelButtonManager.adjustCursorVertically(-1);
                break;
            case InputType.Playing:
                upHeld = !upHeld; //movement is handled in fixed update function
                break;
            case InputType.ALL_STATS_PAUSE_PANEL:
                break;
            default:
                break;

        }
    }

    public void downAction()
    {
        switch (inputType)
        {
            case InputType.Paused:
                pauseButtonManager.adjustCursor(1);
                break;
            case InputType.Shop:
                shopButtonManager.adjustCursorVertically(1);
                break;
            case InputType.Shop_Ability_Panel:
                abilityPanelButtonManager.adjustCursorVertically(1);
                break;
            case InputType.Playing:
                downHeld = !downHeld;
                break;
            case InputType.ALL_STATS_PAUSE_PANEL:
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// GameOver and Submit_Score_Panel respond only to horizontal moves and select, so they are
    /// handled here and in rightAction but not in upAction or downAction.
    /// </summary>
    public void leftAction()
    {
        switch (inputType)
        {
            case InputType.Paused:
                pauseButtonManager.adjustLeftRight(-1);
                break;
            case InputType.Shop:
                shopButtonManager.adjustCursorHorizontally(-1);
                break;
            case InputType.GameOver:
                gameOverButtonManager.handleMovement(-1);
                break;
            case InputType.Submit_Score_Panel:
                submitScoreButtonManager.handleMovement(-1);
                break;
            case InputType.Shop_Ability_Panel:
                abilityPanelButtonManager.adjustCursorHorizontally(-1);
                break;
            case InputType.Playing:
                leftHeld = !leftHeld;
                break;
            case InputType.ALL_STATS_PAUSE_PANEL:
                break;
            case InputType.Shop_All_Stats:
                break;
            default:
                break;

        }
    }


    public void rightAction()
    {
        switch (inputType)
        {
            case InputType.Paused:
                pauseButtonManager.adjustLeftRight(1);
                break;
            case InputType.Shop:
                shopButtonManager.adjustCursorHorizontally(1);
                break;
            case InputType.GameOver:
                gameOverButtonManager.handleMovement(1);
                break;
            case InputType.Submit_Score_Panel:
                submitScoreButtonManager.handleMovement(1);
                break;
            case InputType.Shop_Ability_Panel:
                abilityPanelButtonManager.adjustCursorHorizontally(1);
                break;
            case InputType.Playing:
                rightHeld = !rightHeld;
                break;
            case InputType.ALL_STATS_PAUSE_PANEL:
                break;
            case InputType.Shop_All_Stats:
                break;
            default:
                break;
                
        }
    }

    /// <summary>
    /// Outside Playing the flag cannot change, so a menu press cannot leave an ability held when
    /// play resumes.
    /// </summary>
    public void abilityOneAction()
    {
        if(inputType != InputType.Playing)
        {
            return;
        }

        abilityOneHeld = !abilityOneHeld; //ability is handled in update function
    }

    public void abilityTwoAction()
    {
        if (inputType != InputType.Playing)
        {
            return;
        }

        abilityTwoHeld = !abilityTwoHeld; //ability is handled in update function
    }

    public void abilityThreeAction()
    {
        if (inputType != InputType.Playing)
        {
            return;
        }

        abilityThreeHeld = !abilityThreeHeld; //ability is handled in update function
    }

    public void abilityFourAction()
    {
        if (inputType != InputType.Playing)
        {
            return;
        }

        abilityFourHeld = !abilityFourHeld; //ability is handled in update function
    }

    /// <summary>
    /// The aim axes are stored in every mode, but only Update reads them, and only in Playing.
    /// </summary>
    public void horAimAction(float amount)
    {
        aimDirection.x = amount;
    }

    public void vertAimAction(float amount)
    {
        aimDirection.y = amount;
    }

    /// <summary>
    /// Playing and Paused share one branch. togglePause flips the pause state, and the new mode is
    /// then read back from pauseManager.isPaused, so inputType follows the state the pause manager
    /// ends in. Held flags are then cleared so that a key held when pausing does not keep moving
    /// the player after resuming.
    /// </summary>
    public void cancelAction()
    {
        switch (inputType)
        {
            case InputType.Playing:
                pauseManager.togglePause();
                setInputType(pauseManager.isPaused ? InputType.Paused : InputType.Playing);
                resetAllActions();
                break;
            case InputType.Paused:
                pauseManager.togglePause();
                setInputType(pauseManager.isPaused ? InputType.Paused : InputType.Playing);
                resetAllActions();
                break;
            case InputType.ALL_STATS_PAUSE_PANEL:
                pauseButtonManager.closeAllStatsPanel();
                break;
            case InputType.Shop:
                shopButtonManager.onCancelPressed();
                break;
            case InputType.Shop_All_Stats:
                allStatsPanelManager.doneButtonPressed();
                break;
            case InputType.Shop_Ability_Panel:
                abilityPanelButtonManager.handleCancel();
                break;
            case InputType.GameOver:
                break;
            case InputType.Submit_Score_Panel:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// It matches cancelAction for the panels but has no Playing or Paused branch, so this action
    /// never pauses or resumes the game.
    /// </summary>
    public void controllerCancelAction()
    {
        switch (inputType)
        {
            case InputType.ALL_STATS_PAUSE_PANEL:
                pauseButtonManager.closeAllStatsPanel();
                break;
            case InputType.Shop:
                shopButtonManager.onCancelPressed();
                break;
            case InputType.Shop_All_Stats:
                allStatsPanelManager.doneButtonPressed();
                break;
            case InputType.Shop_Ability_Panel:
                abilityPanelButtonManager.handleCancel();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// In Playing, select boosts, the same as boostAction.
    /// </summary>
    public void selectAction()
    {
        switch (inputType)
        {
            case InputType.Paused:
                pauseButtonManager.selectPressed();
                break;
            case InputType.Shop:
                shopButtonManager.selectPressed();
                break;
            case InputType.ALL_STATS_PAUSE_PANEL:
                pauseButtonManager.closeAllStatsPanel();
                break;
            case InputType.Playing:
                playerMovement.boost();
                break;
            case InputType.GameOver:
                gameOverButtonManager.handleSelect();
                break;
            case InputType.Submit_Score_Panel:
                submitScoreButtonManager.handleSelect();
                break;
            case InputType.Shop_All_Stats:
                allStatsPanelManager.doneButtonPressed();
                break;
            case InputType.Shop_Ability_Panel:
                abilityPanelButtonManager.handleSelect();
                break;
            default:
                break;
        }
        
    }

    public void boostAction()
    {
        if (inputType != InputType.Playing)
        {
            return;
        }

        playerMovement.boost();
    }

    /// <summary>
    /// Rerolls work only on the main Shop screen, not on its ability or stats panels.
    /// </summary>
    public void questRerollAction()
    {
        if (inputType != InputType.Shop)
        {
            return;
        }
        
        questManager.reRollQuestButtonPressed();
    }

    public void shopRerollAction()
    {
        if (inputType != InputType.Shop)
        {
            return;
        }

        shopManager.reRollButtonPressed();
    }
    

    /// <summary>
    /// Clears everything now and, by default, once more after the next physics step, so a toggle
    /// call that arrives between the two also ends cleared.
    /// </summary>
    private void resetAllActions(bool twice = true)
    {
        upHeld = false;
        downHeld = false;
        leftHeld = false;
        rightHeld = false;
        abilityOneHeld = false;
        abilityTwoHeld = false;
        abilityThreeHeld = false;
        abilityFourHeld = false;
        aimDirection = Vector3.zero;
        if (twice)
        {
            StartCoroutine(resetActionsAgain());
        }
    }

    /// <summary>
    /// It passes false so that the second pass does not schedule a third.
    /// </summary>
    private IEnumerator resetActionsAgain()
    {
        yield return new WaitForFixedUpdate();
        resetAllActions(false); 
    }

}
