// Stand-in for the project's global Input component: UnityEngine.Input, with buttons and keys off while the CMS turns user interaction off.
using UnityEngine;

public class Input : MonoBehaviour
{
    static bool userInteraction = true;

    public static Vector3 mousePosition
    {
        get { return UnityEngine.Input.mousePosition; }
    }

    public static bool GetMouseButtonDown(int button)
    {
        return userInteraction && UnityEngine.Input.GetMouseButtonDown(button);
    }

    public static bool GetMouseButtonUp(int button)
    {
        return userInteraction && UnityEngine.Input.GetMouseButtonUp(button);
    }

    public static bool GetMouseButton(int button)
    {
        return userInteraction && UnityEngine.Input.GetMouseButton(button);
    }

    public static bool GetKeyDown(KeyCode key)
    {
        return userInteraction && UnityEngine.Input.GetKeyDown(key);
    }

    public static void TurnOffUserInteraction()
    {
        userInteraction = false;
    }

    public static void TurnOnUserInteraction()
    {
        userInteraction = true;
    }
}
