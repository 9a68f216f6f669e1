/*
 * Menu button handlers. The race buttons store 1 for dwarves, 2 for elves, 3 for orcs or 4 for
 * humans in a static field that GameMaster reads after the next scene loads; −1 means none chosen.
 * Play loads the next build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainMenu : MonoBehaviour
{
    public static int race = -1;
    public GameObject dwarf;
    public GameObject elve;
    public GameObject orc;
    public GameObject human;
    public Transform point;

    public void PlayGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void QuitGame()
    {
        Debug.Log("QUIT!");
        Application.Quit();
    }

    public void Dwarves()
    {
         race = 1;

    }
    public void Elves()
    {
         race =2;
    }
    public void Orcs()
    {
         race = 3;
    }
    public void Humans()
    {
         race = 4;
    }
}
