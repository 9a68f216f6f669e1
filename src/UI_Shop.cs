using UnityEngine;

/// <summary>
/// Looks up the object tagged "Player" in Awake, so Repair expects that object to exist when the
/// shop wakes.
/// </summary>
public class UI_Shop : MonoBehaviour
{
    GameObject Player;
    Transform container;
    Transform cityItemTemplate;

    private void Awake()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    private void Start()
    {

    }

    /// <summary>
    /// With at least one coin, takes exactly one and repairs 5 of type, as a shop purchase does.
    /// </summary>
    public void Repair(int type)
    {
        if (ScoreTextScript.coinAmount >= 1)
        {
            Player.gameObject.GetComponent<ShipHealth>().Repair(5, type);
            ScoreTextScript.coinAmount -= 1;
        }
    }
}
