/*
 * Switches the pointer presentation between mouse and controller input. With a mouse it shows
 * either the system pointer or a crosshair; with a controller it hides the cursor and shows the
 * laser sight instead. Start picks the mode from the input method stored on the
 * SoundSettingsHolder object. Switching to controller or crosshair refreshes the ability
 * controller's text.
 */
using UnityEngine;

public class CursorManager : MonoBehaviour
{
    public Texture2D crossHairTexture;
    public GameObject laserSight;
    private bool isUsingMouse;
    private bool shouldUsePointer;
    private InputMethodHolder inputMethodHolder;
    private PlayerAbilityController playerAbilityController;
    
    private void Awake()
    {
        inputMethodHolder = GameObject.FindGameObjectWithTag("SoundSettingsHolder").GetComponent<InputMethodHolder>();
        shouldUsePointer = false;
    }

    private void Start()
    {
        playerAbilityController = ClassManager.instance.playerAbilityController;
        isUsingMouse = (inputMethodHolder.inputMethod == InputMethod.Mouse);
        if (isUsingMouse == true)
        {
            usingMouse();
        }
        else
        {
            usingController();
        }
       
    }

    public void usingMouse()
    {
        if(shouldUsePointer == true)
        {
            setCursorToPointer();
        }
        else
        {
            setCursorToCrossHair();
        }

        Cursor.visible = true;
        isUsingMouse = true;
    }

    public void usingController()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        laserSight.SetActive(true);
        Cursor.visible = false;
        isUsingMouse = false;
        updateAbilityUi();
    }

    public void setCursorToCrossHair()
    {
        shouldUsePointer = false;
        // The hotspot is the texture centre, e.g. (16, 16) for a 32x32 texture, so the aim point
        // sits in the middle of the crosshair.
        var tempVector = new Vector2(crossHairTexture.width / 2, crossHairTexture.height / 2);
        Cursor.SetCursor(crossHairTexture, tempVector, CursorMode.Auto);
        laserSight.SetActive(false);
        Cursor.visible = true;
        isUsingMouse = true;
        updateAbilityUi();
    }

    public void setCursorToPointer()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        // Only resets to the default pointer and records the choice. It leaves visibility and the
        // laser sight alone, and usingMouse applies the choice again on a later switch.
        shouldUsePointer = true;
  
    }

    /* Ui needs to be refreshed when cursor is changed */
    private void updateAbilityUi()
    {
        playerAbilityController.refreshAbilityControllerText();
    }
}
