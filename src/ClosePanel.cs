/*
 * Hides the scene object named by PanelToClose when this object is clicked.
 */
using UnityEngine;

public class ClosePanel : MonoBehaviour {
    public string PanelToClose;

    void OnClick() {
        GameObject.Find(PanelToClose).SetActive(false);
    }
}
