/*
 * Close handler that hides the second tutorial panel and shows the third.
 */
using UnityEngine;

public class TutClose02 : MonoBehaviour
{

    public GameObject tutPanel02;
    public GameObject tutPanel03;
    public TutManager tutManager;

    public void OnClose()
    {
        tutPanel02.SetActive(false);
        tutPanel03.SetActive(true);
    }
}
