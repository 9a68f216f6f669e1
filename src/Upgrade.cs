/*
 * Applies a one-time pickup to a ship that enters this trigger. If the collider is tagged and
 * carries ShipHealth, UpgradeType picks the stat to boost. The ship's three health values are then
 * refilled to their maxima, its UI is refreshed, and the pickup is destroyed. Any value outside 1
 * to 4 changes nothing and leaves the pickup in place.
 */
using UnityEngine;

public class Upgrade : MonoBehaviour
{
    public int UpgradeType;
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Untagged colliders are ignored even if they carry ShipHealth.
        if (collision.tag != "Untagged")
        {
            if (collision.GetComponent<ShipHealth>())
            {
                ShipHealth sh = collision.GetComponent<ShipHealth>();
                // Each maximum is doubled before the refill, so health ends full at the new cap: a
                // max of 100 becomes 200 with 200 current.
                if (UpgradeType == 1)
                {
                    sh.maxHullHealth *= 2;
                    sh.hullHealth = sh.maxHullHealth;
                    sh.maxCrewHealth *= 2;
                    sh.crewHealth = sh.maxCrewHealth;
                    sh.maxSailHealth *= 2;
                    sh.sailHealth = sh.maxSailHealth;
                    sh.UpdateUI();
                    Destroy(this.gameObject);
                }
                else if (UpgradeType == 2)
                {
                    // Types 2 to 4 read ShipMovement or ShipShoot from the same collider without a
                    // check, so the ship needs those components too.
                    collision.GetComponent<ShipMovement>().speed *= 1.5f;
                    sh.hullHealth = sh.maxHullHealth;
                    sh.crewHealth = sh.maxCrewHealth;
                    sh.sailHealth = sh.maxSailHealth;
                    sh.UpdateUI();
                    Destroy(this.gameObject);
                }
                else if (UpgradeType == 3)
                {
                    // Dividing by 1.5 cuts the reload to two thirds, so 3 seconds becomes 2.
                    collision.GetComponent<ShipShoot>().timeToReload /= 1.5f;
                    sh.hullHealth = sh.maxHullHealth;
                    sh.crewHealth = sh.maxCrewHealth;
                    sh.sailHealth = sh.maxSailHealth;
                    sh.UpdateUI();
                    Destroy(this.gameObject);
                }
                else if (UpgradeType == 4)
                {
                    collision.GetComponent<ShipShoot>().bulletSpeed *= 1.5f;
                    sh.hullHealth = sh.maxHullHealth;
                    sh.crewHealth = sh.maxCrewHealth;
                    sh.sailHealth = sh.maxSailHealth;
                    sh.UpdateUI();
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
