using UnityEngine;
using UnityEngine.UI;

public class shop : MonoBehaviour
{
    public int coin = 100;
    public Text moneytext;
    public GameObject Ship;

    /// <summary>
    /// Repairs 5 of type for one shared coin from ScoreTextScript, not this component's coin field.
    /// </summary>
    public void repair(int type)
    {
        if (ScoreTextScript.coinAmount >= 1)
        {
            Ship.gameObject.GetComponent<ShipHealth>().Repair(5, type);
            ScoreTextScript.coinAmount -= 1;
        }
    }
}
