/*
 * When the object named Player enters its trigger, the pickup adds moneyAmount to ShopScript.cash,
 * refreshes the cash text, plays a 2-second effect and removes itself.
 */
using UnityEngine;

public class MoneyScript : MonoBehaviour
{
    public GameObject FX;
    public int moneyAmount;
    private void OnTriggerEnter2D(Collider2D col)
    {
        
        if(col.gameObject.name == "Player")
        {
            ShopScript.cash += moneyAmount;
            ShopScript.cashText.text = ShopScript.cash + "$";
            Destroy(Instantiate(FX, transform.position, Quaternion.identity), 2f);
            Destroy(gameObject);
        }
    }
    
}
