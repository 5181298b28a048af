using UnityEngine;

/// <summary>
/// The game's controls, read from the keyboard each frame: arrows move, Space jumps, C changes
/// direction, Return validates, Escape pauses and Backspace cancels. No gamepad is read, so the
/// keyboard-only flags equal the others and InputController stays false.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public bool LeftKey { get { return Input.GetKeyDown(KeyCode.LeftArrow); } }
    public bool RightKey { get { return Input.GetKeyDown(KeyCode.RightArrow); } }
    public bool UpKey { get { return Input.GetKeyDown(KeyCode.UpArrow); } }
    public bool DownKey { get { return Input.GetKeyDown(KeyCode.DownArrow); } }
    public bool jumpKey { get { return Input.GetKeyDown(KeyCode.Space); } }
    public bool changeKey { get { return Input.GetKeyDown(KeyCode.C); } }
    public bool escapeKey { get { return Input.GetKeyDown(KeyCode.Escape); } }
    public bool cancelKey { get { return Input.GetKeyDown(KeyCode.Backspace); } }
    public bool validateKey { get { return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter); } }
    public bool validateKeyWithoutA { get { return validateKey; } }

    public bool jumpKeyHold { get { return Input.GetKey(KeyCode.Space); } }
    public bool UpKeyHold { get { return Input.GetKey(KeyCode.UpArrow); } }
    public bool jumpKeyRelease { get { return Input.GetKeyUp(KeyCode.Space); } }

    public bool LeftKeyOnly { get { return LeftKey; } }
    public bool RightKeyOnly { get { return RightKey; } }
    public bool UpKeyOnly { get { return UpKey; } }
    public bool DownKeyOnly { get { return DownKey; } }
    public bool changeKeyOnly { get { return changeKey; } }
    public bool jumpKeyOnly { get { return jumpKey; } }
    public bool escapeKeyOnly { get { return escapeKey; } }

    // Gamepad input this frame.
    public bool InputController { get { return false; } }

    public bool keyPressed(KeyCode key)
    {
        return Input.GetKeyDown(key);
    }
}
