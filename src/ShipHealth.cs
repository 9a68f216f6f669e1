/*
 * Tracks three health pools for a ship (hull, crew and sails) and mirrors them on three scene
 * health bars found by name, updating hull and sail sprites, crew visibility and sail audio to
 * match. ReceiveDamage and Repair change one pool chosen by a type code (0 hull, 1 crew, 2 sails);
 * damage then refreshes crew visibility, the dead flag and sprites in that order. ShipMovement
 * calls ChangeSpriteDamaged on every sail state change and reads sailHealth for speed, ShopScript
 * calls Repair, and RockDamage calls ReceiveDamage. Awake needs a ShipMovement on the same object
 * and an eighth child (index 7) holding at least ten crew children.
 */
using UnityEngine;

public class ShipHealth : MonoBehaviour
{
    /// <summary>
    /// The int fields are the live pools; each HealthBar keeps its own copy, moved through
    /// SubstractHealth and AddHealth, so a pool and its bar must be changed together.
    /// </summary>
    [SerializeField] public int hullHealth;
    [SerializeField] public int maxHullHealth;
    /// <summary>
    /// Serialized, but Awake overwrites it with a scene lookup by object name.
    /// </summary>
    [SerializeField] private HealthBar hullHealthGameObject;
    [SerializeField] public int crewHealth;
    [SerializeField] public int maxCrewHealth;
    [SerializeField] private HealthBar crewHealthGameObject;
    [SerializeField] public int sailHealth;
    [SerializeField] public int maxSailHealth;
    [SerializeField] private HealthBar SailHealthGameObject;

    //mal nombrado ya lo sé estos son los Sprites que afectan a la gente
    public GameObject[] crewMembers;
    /// <summary>
    /// Colour of the first crew sprite, captured in Awake; CrewLeftAlive shows members with it and
    /// hides the rest with a zero-alpha copy.
    /// </summary>
    private Color originalCrew;


    public SpriteRenderer sails;
    public Sprite halfDamagedFullSails;
    public Sprite damagedFullSails;
    public Sprite fullSails;
    public Sprite damagedMediumSails;
    public Sprite halfDamagedMediumSails;
    public Sprite mediumSails;
    public Sprite noSails;
    public SpriteRenderer hull;
    public Sprite halfDamagedHull;
    public Sprite fullDamagedHull;
    public Sprite hullRepaired;

    /// <summary>
    /// Index 0 plays whenever the sail state becomes 2 or 3; index 1 plays when the state drops
    /// from 2 to 1.
    /// </summary>
    public AudioClip[] sailsClips;
    public AudioSource audioSails;
    public ShipMovement shipMovement;
    public SpriteRenderer shadowSails;
    /// <summary>
    /// Set true by CheckDeath; nothing in this class resets it.
    /// </summary>
    public bool dead;

    void Awake()
    {
        // Ten slots, matching the loops here and in CrewLeftAlive, which index 0 to 9, so the crew
        // parent needs at least ten children.
        crewMembers = new GameObject[10];

        // GameObject.Find returns null when no object has that exact name, and GetComponent on it
        // would then throw, so all three bars must exist in the scene when Awake runs.
        crewHealthGameObject = GameObject.Find("HealthbarCrew").GetComponent<HealthBar>();
        hullHealthGameObject = GameObject.Find("HealthbarHull").GetComponent<HealthBar>();
        SailHealthGameObject = GameObject.Find("HealthbarSails").GetComponent<HealthBar>();

        // The bars start at the max values, whatever the serialized current pools hold.
        hullHealthGameObject.Health = maxHullHealth;
        hullHealthGameObject.MaxHealth = maxHullHealth;
        hullHealthGameObject.UpdateHealthUI();

        crewHealthGameObject.Health = maxCrewHealth;
        crewHealthGameObject.MaxHealth = maxCrewHealth;
        crewHealthGameObject.UpdateHealthUI();

        SailHealthGameObject.Health = maxSailHealth;
        SailHealthGameObject.MaxHealth = maxSailHealth;
        SailHealthGameObject.UpdateHealthUI();

        shipMovement = GetComponent<ShipMovement>();

        // Dwarf ships use the engine's AudioSource as the sail audio, other ships the sails
        // object's.
        if (CompareTag("Dwarf"))
        {
            audioSails = shipMovement.engine.gameObject.GetComponent<AudioSource>();
        }
        else
        {
            audioSails = shipMovement.sails.GetComponent<AudioSource>();
        }

        // Both branches gather the same ten children of child 7; Elve ships read the colour from a
        // nested SpriteRenderer, matching CrewLeftAlive, which searches children for Elve crew.
        if (CompareTag("Elve") == false)
        {
            Transform parent = gameObject.transform.GetChild(7);
            for (int i = 0; i < 10; i++)
            {
                crewMembers[i] = parent.GetChild(i).gameObject;
            }

            originalCrew = crewMembers[0].GetComponent<SpriteRenderer>().color;
        }

        else
        {
            Transform parent = gameObject.transform.GetChild(7);
            for (int i = 0; i < 10; i++)
            {
                crewMembers[i] = parent.GetChild(i).gameObject;
            }

            originalCrew = crewMembers[0].GetComponentInChildren<SpriteRenderer>().color;
        }


        // Applies the starting sprites and crew visibility for the current pools.
        ChangeSpriteDamaged();
        CrewLeftAlive();
    }

    /// <summary>
    /// Type 0 hits hull, 1 crew, 2 sails; any other value changes no pool but still reruns the
    /// refresh calls. Pools are not clamped here, so hull 10 hit for 15 becomes -5.
    /// </summary>
    public void ReceiveDamage(int damage, int type)
    {
        if (type == 0)
        {
            hullHealth -= damage;
            hullHealthGameObject.SubstractHealth(damage);
        }

        if (type==1)
        {
            crewHealth -= damage;
            crewHealthGameObject.SubstractHealth(damage);
        }

        if(type == 2)
        {
            sailHealth -= damage;
            SailHealthGameObject.SubstractHealth(damage);

        }

        // Recomputes crew sprites, the dead flag and the damage sprites from the new values.
        CrewLeftAlive();
        CheckDeath();
        ChangeSpriteDamaged();
    }

    /// <summary>
    /// Same type codes as ReceiveDamage. Crew is capped at max, as CrewLeftAlive needs; hull and
    /// sails are not, and sprites are not refreshed.
    /// </summary>
    public void Repair(int amount, int type)
    {
        if(type == 0)
        {
            hullHealth += amount;
            hullHealthGameObject.AddHealth(amount);
        }

        if(type == 1)
        {
            crewHealth += amount;
            if (crewHealth > maxCrewHealth)
            {
                crewHealth = maxCrewHealth;
            }
            crewHealthGameObject.AddHealth(amount);
            CrewLeftAlive();
        }

        if (type == 2)
        {
            sailHealth += amount;
            SailHealthGameObject.AddHealth(amount);
        }

        if(Input.GetKey(KeyCode.Q) == true)
        {
            sailHealth = maxSailHealth;
        }
    }

    /// <summary>
    /// Sail health plays no part; dead is set once hull or crew reaches zero or below.
    /// </summary>
    public void CheckDeath()
    {
        if(hullHealth <= 0 || crewHealth <= 0)
        {
            dead = true;
        }
    }

    //Se ocupa de hacer desaparecer la gente que ha muerto y de decidir si el barco de los elfos debería de poder disparar
    public void CrewLeftAlive()
    {
        Color tempOriginalCrew = originalCrew;
        if (CompareTag("Elve") == false)
        {
            // Visible members are the crew ratio scaled to 0..10 and rounded: 34 of 100 gives 3.4,
            // so 3 members. Mathf.RoundToInt sends halves to the even integer, so 25 of 100 gives
            // 2.
            int crewPercentage = Mathf.RoundToInt((float)crewHealth / (float)maxCrewHealth * 10);
            Debug.Log("crewPercentage" + crewPercentage);
            // All ten are hidden first with a zero-alpha copy of the original colour, then the
            // first crewPercentage are shown again.
            for (int i = 0; i < 10; i++)
            {
                tempOriginalCrew.a = 0;
                crewMembers[i].GetComponent<SpriteRenderer>().color = tempOriginalCrew;
            }

            for (int i = 0; i < crewPercentage; i++)
            {
                crewMembers[i].GetComponent<SpriteRenderer>().color = originalCrew;
            }

            // Keeps one member visible while any crew health remains, even when the ratio rounds
            // to 0, as with 4 of 100.
            if (crewHealth > 0)
            {
                crewMembers[0].GetComponent<SpriteRenderer>().color = originalCrew;
            }
        }

        else
        {
            // Same count for Elve ships, but the sprite is searched in each entry's children, and
            // a PlayerShipTurret on a hidden entry is marked destroyed, which stops its aiming and
            // makes ShipShoot skip that cannon.
            int crewPercentage = Mathf.RoundToInt((float)crewHealth / (float)maxCrewHealth * 10);
            for (int i = 0; i < 10; i++)
            {
                tempOriginalCrew.a = 0;
                crewMembers[i].GetComponentInChildren<SpriteRenderer>().color = tempOriginalCrew;
                if (crewMembers[i].GetComponent<PlayerShipTurret>())
                {
                    crewMembers[i].GetComponent<PlayerShipTurret>().destroyed = true;
                }
            }

            for (int i = 0; i < crewPercentage; i++)
            {
                crewMembers[i].GetComponentInChildren<SpriteRenderer>().color = originalCrew;
                if (crewMembers[i].GetComponent<PlayerShipTurret>())
                {
                    crewMembers[i].GetComponent<PlayerShipTurret>().destroyed = false;
                }
            }

            if (crewHealth > 0)
            {
                crewMembers[0].GetComponentInChildren<SpriteRenderer>().color = originalCrew;
                if (crewMembers[0].GetComponent<PlayerShipTurret>())
                {
                    crewMembers[0].GetComponent<PlayerShipTurret>().destroyed = false;
                }
            }

        }
    }
    /// <summary>
    /// Sail visuals follow ShipMovement.sailState: state 2 uses the medium sprites, state 3 the
    /// full ones, and each state sets the wave volume (0.75, 1 or 0.5). The hull sprite is chosen
    /// afterwards on its own, whatever the sail state.
    /// </summary>
    public void ChangeSpriteDamaged()
    {
        if (shipMovement.sailState == 2)
        {
            audioSails.clip = sailsClips[0];
            audioSails.Play();
            shipMovement.oleaje.volume = 0.75f;
            Debug.Log("shortsailsplayed");
            // Thirds use integer division: with max 100 the cut-offs are 66 and 33, so sailHealth
            // 50 gets the half-damaged sprite and anything below 33 the damaged one.
            if (sailHealth >= 2 * maxSailHealth / 3)
            {
                shadowSails.sprite = mediumSails;
                sails.sprite = mediumSails;
            }
            else if (sailHealth >= maxSailHealth / 3)
            {
                shadowSails.sprite = mediumSails;
                shipMovement.sailSprite.sprite = halfDamagedMediumSails;
            }
            else if (sailHealth <= maxSailHealth / 3)
            {
                shadowSails.sprite = mediumSails;
                shipMovement.sailSprite.sprite = damagedMediumSails;
            }
        }
        else if (shipMovement.sailState == 3)
        {
            shipMovement.oleaje.volume = 1f;
            audioSails.clip = sailsClips[0];
            audioSails.Play();
            Debug.Log("longsailsplayed");
            if (sailHealth >= 2 * maxSailHealth / 3)
            {
                shadowSails.sprite = fullSails;
                shipMovement.sailSprite.sprite = fullSails;
            }
            else if (sailHealth >= (maxSailHealth / 3))
            {
                shadowSails.sprite = fullSails;
                shipMovement.sailSprite.sprite = halfDamagedFullSails;
            }
            else if (sailHealth <= (maxSailHealth / 3))
            {
                shadowSails.sprite = fullSails;
                shipMovement.sailSprite.sprite = damagedFullSails;
            }
        }

        else if (shipMovement.sailState == 1)
        {
            shipMovement.oleaje.volume = 0.5f;
            if (shipMovement.lastSailState== 2)
            {
                shadowSails.sprite = noSails;
                shipMovement.sailSprite.sprite = noSails;
                audioSails.clip = sailsClips[1];
                audioSails.pitch = 0.7f;
                audioSails.Play();
                audioSails.pitch = 1f;
            }
        }
        else
        {
            shipMovement.oleaje.volume = 0.5f;
            if (CompareTag("Dwarf") == false)
            {
                shipMovement.sailSprite.sprite = noSails;
            }
        }

        // Same thirds rule on maxHullHealth; with max 90 the cut-offs are 60 and 30.
        if (hullHealth >= 2 * maxHullHealth / 3)
        {
            hull.sprite = hullRepaired;
        }
        else if (hullHealth >= maxHullHealth / 3)
        {
            hull.sprite = halfDamagedHull;
        }
        else if (hullHealth <= maxHullHealth / 3)
        {
            hull.sprite = fullDamagedHull;
        }
    }

    /// <summary>
    /// Resets all three bars to full from the max values rather than the current pools;
    /// ShipMovement calls it after setting every pool to its max.
    /// </summary>
    public void UpdateUI()
    {
        hullHealthGameObject.Health = maxHullHealth;
        hullHealthGameObject.MaxHealth = maxHullHealth;
        hullHealthGameObject.UpdateHealthUI();

        crewHealthGameObject.Health = maxCrewHealth;
        crewHealthGameObject.MaxHealth = maxCrewHealth;
        crewHealthGameObject.UpdateHealthUI();

        SailHealthGameObject.Health = maxSailHealth;
        SailHealthGameObject.MaxHealth = maxSailHealth;
        SailHealthGameObject.UpdateHealthUI();
    }
}
