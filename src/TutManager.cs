/*
 * Steps through a five-panel tutorial. Each OnClose handler hides its own panel and shows the
 * next, and OnClose05 hides the last without showing another, so the handlers advance the tutorial
 * only when called in order from 01 to 05.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;


public class TutManager : MonoBehaviour
{
    public GameObject tut01;
    public GameObject tut02;
    public GameObject tut03;
    public GameObject tut04;
    public GameObject tut05;

    public void OnClose01()
    {
        tut01.SetActive(false);
        tut02.SetActive(true);
    }
    public void OnClose02()
    {
        tut02.SetActive(false);
        tut03.SetActive(true);
    }
    public void OnClose03()
    {
        tut03.SetActive(false);
        tut04.SetActive(true);
    }
    public void OnClose04()
    {
        tut04.SetActive(false);
        tut05.SetActive(true);
    }
    public void OnClose05()
    {
        tut05.SetActive(false);
    }
}
