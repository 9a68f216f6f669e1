/*
 * Keeps hull, crew and sail points for a ship, applies typed damage and shows the result in
 * sprites, crew icons and lights. Awake fills every stat to its maximum and collects ten crew
 * objects from a fixed child index (5, or 2 for Elve-tagged ships), so child order in the prefab
 * matters. ReceiveDamage subtracts points by ammo type, then refreshes the crew icons and damage
 * sprites. Update clamps values and switches lights by day/night and visibility. When the hull
 * reaches zero, Update destroys the ship and drops money. EnemyAIOrcs reads the sail and crew
 * values to scale movement.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{

    [SerializeField] public int hullHealth;
    [SerializeField] public int maxHullHealth;
    public GameObject lights;
    [SerializeField] public int crewHealth;
    [SerializeField] public int maxCrewHealth;
    [SerializeField] public int sailHealth;
    [SerializeField] public int maxSailHealth;
    public GameObject money;
    public int damageReduction;
    GameObject moneyCreate;

    public GameObject[] crewMembers;
    Color originalCrew;

    public SpriteRenderer sails;
    public Sprite halfDamagedFullSails;
    public Sprite damagedFullSails;
    public Sprite fullSails;
    public Sprite damagedMediumSails;
    public Sprite halfDamagedMediumSails;
    public Sprite mediumSails;
    public Sprite noSails;
    public SpriteRenderer sailsShadow;

    public SpriteRenderer hull;
    public Sprite halfDamagedHull;
    public Sprite fullDamagedHull;
    public Sprite hullRepaired;

    public bool inView;






    void Awake()
    {
        Debug.Log(Mathf.FloorToInt(crewHealth / 10)+"Crew");
        hullHealth = maxHullHealth;
        crewHealth = maxCrewHealth;
        sailHealth = maxSailHealth;
        
        // Exactly ten slots, so the crew parent needs at least ten children.
        crewMembers = new GameObject[10];

        if (!(CompareTag("Elve")))
        {
            Transform parentCrew = transform.GetChild(5);
            for (int i = 0; i < 10; i++)
            {
                crewMembers[i] = parentCrew.GetChild(i).gameObject;
            }

            // The first crew member's colour is kept as the visible colour used to restore icons
            // later.
            originalCrew = crewMembers[0].GetComponent<SpriteRenderer>().color;

        }
        else
        {
            Transform parentCrew = transform.GetChild(2);
            for (int i = 0; i < 10; i++)
            {
                crewMembers[i] = parentCrew.GetChild(i).gameObject;
            }

            // Elf crew members are turret objects whose sprite sits on a child.
            originalCrew = crewMembers[0].GetComponentInChildren<SpriteRenderer>().color;

        }



        CrewLeftAlive();
    }

    /// <summary>
    /// damageReduction must not be zero because integer division by it throws. With damage 20 and
    /// damageReduction 5: normal ammo takes hull −20, crew −4, sail −4; chained takes crew −20,
    /// sail −4; shrapnel takes sail −24, hull −4, crew −4.
    /// </summary>
    public void ReceiveDamage(int damage, int type) //0 normal, 1 chained, 2 shrapnel
    {
        if (type == 0) //Normal
        {
            hullHealth -= damage;
            crewHealth -= damage / damageReduction;
            sailHealth -= damage / damageReduction;

        }
        if (type == 1) //Chained
        {
            

            crewHealth -= damage;
            sailHealth -= damage / damageReduction;
            
        }
        if (type == 2) //Shrapnel
        {
            sailHealth -= damage;
            hullHealth -= damage / damageReduction;
            crewHealth -= damage / damageReduction;
            sailHealth -= damage / damageReduction;
            CrewLeftAlive();

        }
        CrewLeftAlive();
        ChangeSpriteDamaged();

    }

    public void Update()
    {
        // Lights turn on only at night while the hull renderer is visible to a camera.
        inView = hull.isVisible;
        if (DayNightCycle.day)
        {
            lights.SetActive(false);
        }
        else
        {
            if (inView)
            {
                lights.SetActive(true);
            }
            else
            {
                lights.SetActive(false);
            }
        }
        

        // Hull below zero is clamped so the equality check below catches it.
        if (hullHealth <= 0)
        {
            hullHealth = 0;
        }
        if (hullHealth == 0)
        {
            // Destroy takes effect at the end of the frame, so the money drop still spawns at the
            // ship's position.
            Destroy(gameObject);
            moneyCreate = Instantiate(money, transform.position, transform.rotation);
            moneyCreate.transform.up = Vector2.up;
            

        }
        if (sailHealth <= 0)
        {
            sailHealth = 0;
        }
        

    }

    public void ChangeSpriteDamaged()
    {
        // With a maximum of 90: sail 30–59 shows half-damaged, 1–29 damaged, 0 or less none, and
        // 60 or more leaves the sprite unchanged. Hull uses the same bands but never shows a lower
        // damage level again.
        if (sailHealth < 2*maxSailHealth / 3 && sailHealth >= (maxSailHealth / 3))
        {
            sails.sprite = halfDamagedMediumSails;
            sailsShadow.sprite = halfDamagedMediumSails;
        }
        else if (sailHealth <= (maxSailHealth / 3) && sailHealth > 0)
        {
            sails.sprite = damagedMediumSails;
            sailsShadow.sprite = damagedMediumSails;
        }
        if (sailHealth <= 0)
        {
            sails.sprite = noSails;
            sailsShadow.sprite = noSails;
        }

        // HULL

        if (hullHealth < 2 * maxHullHealth / 3 && hullHealth >= (maxHullHealth / 3))
        {
            hull.sprite = halfDamagedHull;
        }
        else if (hullHealth <= (maxHullHealth / 3))
        {
            hull.sprite = fullDamagedHull;
        }


    }
    public void CrewLeftAlive()
    {
        if (!CompareTag("Elve"))
        {
            Color colorCrew = originalCrew;
            // Number of visible crew: 46 of 100 crew rounds to 5 icons.
            int aliveMembers = Mathf.RoundToInt((float)crewHealth / maxCrewHealth * 10);
            // Every icon is hidden first, then the first aliveMembers are shown again.
            for (int i = 0; i < 10; i++)
            {
                colorCrew.a = 0;
                crewMembers[i].GetComponent<SpriteRenderer>().color = colorCrew;
            }
            for (int i = 0; i < aliveMembers; i++)
            {

                crewMembers[i].GetComponent<SpriteRenderer>().color = originalCrew;

            }
            // Any crew above zero keeps at least one icon, e.g. 4 of 100 rounds to 0 icons but
            // icon 0 still shows.
            if (crewHealth > 0)
            {
                crewMembers[0].GetComponent<SpriteRenderer>().color = originalCrew;
            }
        }

        ///             ELVES
        else
        {
            Color colorCrew = originalCrew;
            int aliveMembers = Mathf.RoundToInt((float)crewHealth / maxCrewHealth * 10);
            for (int i = 0; i < 10; i++)
            {
                colorCrew.a = 0;
                crewMembers[i].GetComponentInChildren<SpriteRenderer>().color = colorCrew;

                // Hidden elf turrets are flagged destroyed, so they stop aiming and EnemyAIShoot
                // skips them; each turret has either EnemyTurretShip or PlayerShipTurret.
                if (crewMembers[i].GetComponent<EnemyTurretShip>())
                {
                    crewMembers[i].GetComponent<EnemyTurretShip>().destroyed = true;
                }
                else
                {
                    crewMembers[i].GetComponent<PlayerShipTurret>().destroyed = true;
                }

            }
            for (int i = 0; i < aliveMembers; i++)
            {

                crewMembers[i].GetComponentInChildren<SpriteRenderer>().color = originalCrew;
                if (crewMembers[i].GetComponent<EnemyTurretShip>())
                {
                    crewMembers[i].GetComponent<EnemyTurretShip>().destroyed = false;
                }
                else
                {
                    crewMembers[i].GetComponent<PlayerShipTurret>().destroyed = false;
                }

            }
            if (crewHealth > 0)
            {
                crewMembers[0].GetComponentInChildren<SpriteRenderer>().color = originalCrew;
                if (crewMembers[0].GetComponent<EnemyTurretShip>())
                {
                    crewMembers[0].GetComponent<EnemyTurretShip>().destroyed = false;
                }
                else
                {
                    crewMembers[0].GetComponent<PlayerShipTurret>().destroyed = false;
                }
            }
        }
        
    }

}
