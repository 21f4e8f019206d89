/*
 * Relays Unity Input System callbacks, named On plus an action name and mostly parameterless, to
 * the shared inputManager, so keyboard and controller bindings end in the same handlers. It also
 * reports the last-used device to an InputMethodHolder. Both references are fetched once in Start.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayInputManager : MonoBehaviour
{
    InputManager inputManager;
    InputMethodHolder inputMethodHolder;

    void Start()
    {
        inputManager = ClassManager.instance.inputManager;
        // The holder is found by the "SoundSettingsHolder" tag, so such an object must exist in
        // the scene. A callback that arrives before Start runs would find both fields null.
        inputMethodHolder = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<InputMethodHolder>();
    }

    public void OnUpKeyboard()
    {
        inputManager.upAction();
    }

    public void OnDownKeyboard()
    {
        inputManager.downAction();
    }

    public void OnLeftKeyboard()
    {
        inputManager.leftAction();
    }

    public void OnRightKeyboard()
    {
        inputManager.rightAction();
    }

    public void OnAbilityOne()
    {
        // Keyboard and mouse ability presses switch the input method to Mouse before acting; the
        // controller ability callbacks below leave it unchanged.
        inputMethodHolder.setInputMethod(InputMethod.Mouse);
        inputManager.abilityOneAction();
    }

    public void OnAbilityTwo()
    {
        inputMethodHolder.setInputMethod(InputMethod.Mouse);
        inputManager.abilityTwoAction();
    }

    public void OnAbilityThree()
    {
        inputMethodHolder.setInputMethod(InputMethod.Mouse);
        inputManager.abilityThreeAction();
    }

    public void OnAbilityFour()
    {
        inputMethodHolder.setInputMethod(InputMethod.Mouse);
        inputManager.abilityFourAction();
    }

    public void OnBoost()
    {
        inputManager.boostAction();
    }

    public void OnSelect()
    {
        inputManager.selectAction();
    }

    public void OnCancel()
    {
        inputManager.cancelAction();
    }

    public void OnControllerLeft()
    {
        inputManager.leftAction();
    }

    public void OnControllerRight()
    {
        inputManager.rightAction();
    }

    public void OnControllerUp()
    {
        inputManager.upAction();
    }

    public void OnControllerDown()
    {
        inputManager.downAction();
    }

    public void OnAimHorizontal(InputValue value)
    {
        // The aim axes read a float from InputValue and pass it straight through, then mark the
        // controller as active.
        inputManager.horAimAction(value.Get<float>());
        inputMethodHolder.setInputMethod(InputMethod.Controller);
    }

    public void OnAimVertical(InputValue value)
    {
        inputManager.vertAimAction(value.Get<float>());
        inputMethodHolder.setInputMethod(InputMethod.Controller);
    }

    public void OnControllerBoost()
    {
        inputManager.boostAction();
    }

    public void OnControllerAbilityOne()
    {
        inputManager.abilityOneAction();
    }

    public void OnControllerAbilityTwo()
    {
        inputManager.abilityTwoAction();
    }

    public void OnControllerAbilityThree()
    {
        inputManager.abilityThreeAction();
    }

    public void OnControllerAbilityFour()
    {
        inputManager.abilityFourAction();
    }

    public void OnControllerQuestReroll()
    {
        inputManager.questRerollAction();
    }

    public void OnControllerShopReroll()
    {
        inputManager.shopRerollAction();
    }

    /// <summary>
    /// Controller pause calls the same cancelAction as keyboard Cancel, while OnControllerCancel
    /// calls the separate controllerCancelAction.
    /// </summary>
    public void OnControllerPause()
    {
        inputManager.cancelAction();
    }

    public void OnControllerCancel()
    {
        inputManager.controllerCancelAction();
    }

    /// <summary>
    /// A click only switches the input method; no game action is triggered.
    /// </summary>
    public void OnMouseClick()
    {
        inputMethodHolder.setInputMethod(InputMethod.Mouse);
    }
    
    /// <summary>
    /// West and North repeat the shop and quest reroll actions, giving each reroll a second
    /// binding.
    /// </summary>
    public void OnControllerWest()
    {
        inputManager.shopRerollAction();
    }

    public void OnControllerNorth()
    {
        inputManager.questRerollAction();
    }
}
