/*
 * Close handler that swaps the first tutorial panel for the second.
 */
using UnityEngine;

public class TutCclose : MonoBehaviour
{
    public GameObject tutPanel;
    public GameObject tutPanel02;
    public TutManager tutManager;

    public void OnClose()
    {
        tutPanel02.SetActive(true);
        tutPanel.SetActive(false);
    }
}
