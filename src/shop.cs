using UnityEngine;
using UnityEngine.UI;

public class shop : MonoBehaviour
{
    public int coin = 100;
    public Text moneytext;
    public GameObject Ship;

    /// <summary>
    /// type is not read; spends one shared coin from ScoreTextScript, not this component's coin
    /// field.
    /// </summary>
    public void repair(int type)
    {
        if (ScoreTextScript.coinAmount >= 1)
        {
            Ship.gameObject.GetComponent<ShipHealth>();
            ScoreTextScript.coinAmount -= 1;
        }
    }
}
