/*
 * Button handler that loads the scene after the active one in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Next : MonoBehaviour
{
    public void PlayGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

}
