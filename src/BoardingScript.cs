using UnityEngine;

/// <summary>
/// While boarding is true, ShipShoot holds its fire.
/// </summary>
public class BoardingScript : MonoBehaviour
{
    public bool boarding;
}
