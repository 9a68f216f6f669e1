/*
 * Logs a message and asks the application to quit when QuitGame runs.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    public void QuitGame()
    {
        Debug.Log("QUIT!");
        Application.Quit();
    }

}
