/*
 * Keeps the current input method. Outside the main menu, it also forwards each change to the
 * cursor manager, which leftMainMenu fetches from ClassManager.
 */
using System;
using UnityEngine;

public class InputMethodHolder : MonoBehaviour
{
    public InputMethod inputMethod;

    public bool isOnMainMenu = false;
    
    CursorManager cursorManager;

    private void Awake()
    {
       setInputMethod(InputMethod.Mouse);
    }

    /// <summary>
    /// The method is always stored. While isOnMainMenu is true, the cursor manager is not called.
    /// </summary>
    public void setInputMethod(InputMethod method)
    {
        inputMethod = method;
        if (!isOnMainMenu)
        {
            switch (method)
            {
                case InputMethod.Controller:
                    cursorManager.usingController();
                    break;
                case InputMethod.Mouse:
                    cursorManager.usingMouse();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("method", method, null);
            }
        }
    }

    /// <summary>
    /// This is the only assignment of cursorManager, so it must run before setInputMethod is used
    /// off the main menu.
    /// </summary>
    public void leftMainMenu()
    {
        isOnMainMenu = false;
        cursorManager = ClassManager.instance.cursorManager;
    }

    public void loadedMainMenu()
    {
        isOnMainMenu = true;
        
    }
}
