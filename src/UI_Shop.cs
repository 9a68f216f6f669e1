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
    /// type is not read; any call with at least one coin takes exactly one coin.
    /// </summary>
    public void Repair(int type)
    {
        if (ScoreTextScript.coinAmount >= 1)
        {
            Player.gameObject.GetComponent<ShipHealth>();
            ScoreTextScript.coinAmount -= 1;
        }
    }
}
