/*
 * Draws a centred text field for the server IP, prefilled from the last address stored in
 * PlayerPrefs, and exposes the typed value to ConnectButton. Its RPCs store the game type and
 * switch to the level the server names.
 */
using UnityEngine;

public class ConnectGUI : MonoBehaviour
{
    public string ipAddress;
    int buttonSize = 64;
    // Use this for initialization
    void Start()
    {
        ipAddress = PlayerPrefs.GetString("LastIp");
        if (ipAddress.ToLower().Contains(".string"))
        {
            ipAddress = string.Empty;
        }
    }

    void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        style.font = Resources.Load("Fonts/Commodore") as Font;
        style.normal.background = Resources.Load("UI/whitesquare") as Texture2D;
        style.alignment = TextAnchor.MiddleCenter;

        // Input is capped at 20 characters, and the field spans the middle half of the screen
        // width, one button height above centre.
        ipAddress = GUI.TextField(new Rect(Screen.width / 4, Screen.height / 2 - buttonSize, Screen.width / 2, buttonSize), ipAddress, 20, style);
    }

    [RPC]
    void SetGameType(int gameType)
    {
        Debug.Log("Setting game type");
        PlayerPrefs.SetInt("GameType", gameType);
    }

    [RPC]
    void SetLevel(string level)
    {
        if (Application.loadedLevelName != level)
        {
            Application.LoadLevel(level);
        }
    }
}
