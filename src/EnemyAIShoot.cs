/*
 * Fires broadside volleys by spawning bullet prefabs at cannon objects. Each side has a ready flag
 * that a coroutine re-arms after timeToReload seconds. With sideShoot, cannons holds the left side
 * first and the right side after it. Without it, only the first cannonNumberPerSide entries fire,
 * gated by the right-side flag. The ammo code 1, 2 or 3 picks the normal, chained or shrapnel
 * prefab; any other code spawns nothing but still starts the reload. In Update, a ship named
 * Player can switch ammo with keys 1 to 3, which restarts both reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAIShoot : MonoBehaviour
{
    /// <summary>
    /// Chooses between the two-sided cannon layout and a single bank.
    /// </summary>
    [SerializeField] private bool sideShoot;
    [SerializeField] private float timeToReload = 2f;
    [SerializeField] private int bulletType = 1;
    [SerializeField] public float bulletSpeed = 5f;
    [SerializeField] private bool rightSideReady =  true;
    [SerializeField]private bool leftSideReady =  true;
    public GameObject[] cannons;
    /// <summary>
    /// With sideShoot, cannons needs at least twice this many entries; without it, at least this
    /// many.
    /// </summary>
    public int cannonNumberPerSide;
    [SerializeField] private GameObject bullet,bulletChained,bulletShrapnel;
    public GameObject FX;
    private void Awake()
    {
        bulletType = 1; //Normal
        
    }
    public void EnemyShoot(int bulletTypeEnemy, bool side)  {

       

        if (sideShoot)
        {
            if (side && leftSideReady)
            {
                // Sound starts are staggered by i/20 seconds (the fourth cannon, i = 3, waits 0.15
                // s), while all bullets spawn in the same frame.
                for (int i = 0; i < cannonNumberPerSide; i++)
                {
                    switch (bulletTypeEnemy)
                    {
                        case 1:
                            Shoot(bullet, cannons[i], i / 20f);
                            break;
                        case 2:
                            Shoot(bulletChained, cannons[i], i / 20f);
                            break;
                        case 3:
                            Shoot(bulletShrapnel, cannons[i], i / 20f);
                            break;
                    }
                }
                // The flag is cleared before the coroutine starts, so further calls in the same
                // frame or during the reload fire nothing.
                leftSideReady = false;
                StartCoroutine("ReloadLeft");

            }
            else if (!side && rightSideReady)
            {
                for (int i = 0; i < cannonNumberPerSide; i++)
                {
                    switch (bulletTypeEnemy)
                    {
                        case 1:
                            // Right-side cannons follow the left ones, e.g. with 3 per side they
                            // are indices 3, 4 and 5.
                            Shoot(bullet, cannons[i+cannonNumberPerSide], i / 20f);
                            break;
                        case 2:
                            Shoot(bulletChained, cannons[i + cannonNumberPerSide], i / 20f);
                            break;
                        case 3:
                            Shoot(bulletShrapnel, cannons[i + cannonNumberPerSide], i / 20f);
                            break;
                    }
                }
                rightSideReady = false;
                
                StartCoroutine("ReloadRight");
            }
        }
        else
        {
            // Single-bank ships fire the first cannonNumberPerSide cannons and track readiness
            // only through rightSideReady.
            if (rightSideReady)
            {
                for (int i = 0; i < cannonNumberPerSide; i++)
                {
                    switch (bulletTypeEnemy)
                    {
                        case 1:
                            Shoot(bullet, cannons[i], i / 20f);
                            break;
                        case 2:
                            Shoot(bulletChained, cannons[i], i / 20f);
                            break;
                        case 3:
                            Shoot(bulletShrapnel, cannons[i], i / 20f);
                            break;
                    }
                }
                rightSideReady = false;
                StartCoroutine("ReloadRight");
            }
        }


       
    }

    private void Update()
    {
        // Keys 1 to 3 are the player's ammunition keys (ShipShoot); only a ship named Player
        // follows them, so the enemies keep their reloads.
        if (gameObject.name != "Player")
        {
            return;
        }
        // Changing ammo puts both sides into reload; StopAllCoroutines cancels any running reload
        // so the timers restart from the full time.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            bulletType = 1;
            leftSideReady = false;
            rightSideReady = false;
            StopAllCoroutines();
            StartCoroutine("ReloadLeft");
            StartCoroutine("ReloadRight");
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            bulletType = 2;
            leftSideReady = false;
            rightSideReady = false;
            StopAllCoroutines();
            StartCoroutine("ReloadLeft");
            StartCoroutine("ReloadRight");
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            bulletType = 3;
            leftSideReady = false;
            rightSideReady = false;
            StopAllCoroutines();
            StartCoroutine("ReloadLeft");
            StartCoroutine("ReloadRight");

        }
    }

    private void Shoot(GameObject bullet, GameObject  cannon, float soundOffset)
    {
        // On Elve-tagged ships, each cannon must carry EnemyTurretShip, and cannons that
        // EnemyHealth marked destroyed stay silent.
        if (CompareTag("Elve"))
        {
            if (!cannon.GetComponent<EnemyTurretShip>().destroyed)
            {
                cannon.GetComponent<AudioSource>().PlayDelayed(soundOffset);
                GameObject clone = Instantiate(bullet, cannon.transform.position, cannon.transform.rotation);
                // launcher records the shooting ship on the bullet.
                clone.GetComponent<BulletScript>().launcher = gameObject;
                GameObject gunflash = Instantiate(FX, cannon.transform);
                // The muzzle flash is parented to the cannon and removed after 2 seconds.
                Destroy(gunflash, 2f);
            }
        }
        else
        {
            cannon.GetComponent<AudioSource>().PlayDelayed(soundOffset);
            GameObject clone = Instantiate(bullet, cannon.transform.position, cannon.transform.rotation);
            clone.GetComponent<BulletScript>().launcher = gameObject;
            GameObject gunflash = Instantiate(FX, cannon.transform);
            Destroy(gunflash, 2f);
        }
       
        
    }

    IEnumerator ReloadRight()
    {
        // Clearing the flag here as well covers reloads started from the ammo keys.
        rightSideReady = false;
        yield return new WaitForSeconds(timeToReload);
        rightSideReady = true;
    }
    IEnumerator ReloadLeft()
    {
        leftSideReady = false;
        yield return new WaitForSeconds(timeToReload);
        leftSideReady = true;
    }
}
