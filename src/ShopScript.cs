/*
 * Shop panel that sells hull and crew repairs for a static cash total, which outlives scene loads,
 * and shows both pools as sliders. ShopGameObject opens it and calls SetDefs to copy the player's
 * current and max values; each buy spends cash, adds 5 to a local count and calls
 * ShipHealth.Repair; Unpause restores time and ship movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopScript : MonoBehaviour
{
    public Slider hullSlider;
    public Slider crewSlider;
    public int maxHull;
    public int maxCrew;
    private int currentHull;
    private int currentCrew;
    /// <summary>
    /// Unity does not serialize static fields, so Start fills this by the Cash tag.
    /// </summary>
    [SerializeField] public static Text cashText;
    public static int cash = 300;
    public GameObject player;
    private GameObject shopMenu;

    void Start()
    {
        player = GameObject.Find("Player");
        cashText = GameObject.FindGameObjectWithTag("Cash").GetComponent<Text>();
        SetDefs(player);
        shopMenu = gameObject.transform.Find("BG").gameObject;
        // The wait runs in scaled time, so the BG panel stays shown until 0.1 s of unpaused time
        // has passed.
        StartCoroutine(InitializeShop());
    }

    IEnumerator InitializeShop()
    {
        yield return new WaitForSeconds(0.1f);
        shopMenu.SetActive(false);
    }

    public void SetDefs(GameObject playerObject)
    {
        cashText.text = (cash.ToString() + "$");
        currentHull = playerObject.GetComponent<ShipHealth>().hullHealth;
        currentCrew = playerObject.GetComponent<ShipHealth>().crewHealth;
        maxHull = playerObject.GetComponent<ShipHealth>().maxHullHealth;
        maxCrew = playerObject.GetComponent<ShipHealth>().maxCrewHealth;
        hullSlider.maxValue = maxHull;
        crewSlider.maxValue = maxCrew;
        hullSlider.value = currentHull;
        crewSlider.value = currentCrew;
    }

    /// <summary>
    /// Cash must be at least the price, so 50 cash buys at price 50. Each purchase restores 5.
    /// </summary>
    public void buyHull(int price)
    {
        // Allowed while the local count, copied in SetDefs and raised by 5 on each buy, is below
        // max.
        if (currentHull < maxHull)
        {
            if(cash >= price)
            {
                cash -= price;
                cashText.text = (cash.ToString() + "$");
                currentHull += 5;
                player.GetComponent<ShipHealth>().Repair(5, 0);
                hullSlider.value = currentHull;
            }
            else
            {
                Debug.Log("out of cash");
            }
            
        }
        else
        {
            Debug.Log("Hull full");
        }
    }

    /// <summary>
    /// Same flow as buyHull, using crew type 1.
    /// </summary>
    public void buyCrew(int price)
    {
        if (currentCrew < maxCrew)
        {
            if (cash >= price)
            {
                cash -= price;
                cashText.text = (cash.ToString() + "$");
                currentCrew += 5;
                player.GetComponent<ShipHealth>().Repair(5, 1);
                crewSlider.value = currentCrew;
                Debug.Log("Crew Restore");
            }
            else
            {
                Debug.Log("out of cash");
            }

        }
        else
        {
            Debug.Log("Crew full");
        }
    }

    /// <summary>
    /// Undoes ShopGameObject's pause by setting time back to 1 and re-enabling ship input; the menu
    /// is not hidden here.
    /// </summary>
    public void Unpause()
    {
        Time.timeScale = 1f;
        player.GetComponent<ShipMovement>().shopping = false;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
