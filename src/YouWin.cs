/*
 * Keeps the win screen at sibling index 101 every frame, above the shop's 100, and its button
 * loads the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class YouWin : MonoBehaviour
{
    private void Update()
    {
        this.transform.SetSiblingIndex(101);
    }
    public void BackToMainMenu()
    {
       
        SceneManager.LoadScene("MainMenu");
    }
}
