/*
 * On contact with the object named Player, plays a sound, flags the ship as shopping, shows the
 * shop menu, fills it from the ship's values and pauses time.
 */
using UnityEngine;

public class ShopGameObject : MonoBehaviour
{
    public GameObject shopMenu;
    private GameObject player;

    void Start()
    {
        player = GameObject.Find("Player");
        shopMenu = GameObject.FindGameObjectWithTag("Shop");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "Player")
        {
            GetComponent<AudioSource>().Play();
            player.GetComponent<ShipMovement>().shopping = true;
            shopMenu.SetActive(true);
            // The menu's parent must carry ShopScript.
            shopMenu.transform.parent.GetComponent<ShopScript>().SetDefs(player);
            Time.timeScale = 0;
        }
    }
}
