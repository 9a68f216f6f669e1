/*
 * Keeps one game manager across scene loads and spawns the player ship for the race chosen in
 * MainMenu, renaming it Player so other scripts find it by name. Each frame, Update respawns a
 * dead player at lastCheckPointPos with full stats, pauses on P by setting timeScale to zero and
 * shows the win text once counterCitiesAlive is at most 1. Unpause restores time and movement.
 * HumanHealth lowers the shared city counter as cities fall.
 */
using UnityEngine;

public class GameMaster : MonoBehaviour
{
    private ShipHealth player;
    private static GameMaster instance;
    public Vector2 lastCheckPointPos;

    /// <summary>
    /// Static fields live across scene loads and are shared by every instance.
    /// </summary>
    public static int counterCitiesAlive =4;

    public static bool Alive1 = true;
    public static bool Alive2 = true;
    public static bool Alive3 = true;
    public static bool Alive4 = true;

    public GameObject dwarfPrefab;
    public Transform dwarfStartingPosition;
    public GameObject elvePrefab;
    public Transform elveStartingPosition;
    public GameObject humanPrefab;
    public Transform humanStartingPosition;
    public GameObject orcPrefab;
    public Transform orcStartingPosition;
    public GameObject winText;

    public GameObject pauseMenu;


    private void Awake()
    {
        Application.targetFrameRate = 60;

        

        if (instance == null)
        {
            instance = this;

            // Only the first instance persists; a later duplicate is destroyed, but the rest of its
            // Awake still runs this frame and hands the new scene's ship and menus to this one.
            DontDestroyOnLoad(instance);

        }
        else
        {
            Destroy(gameObject);
        }

        if(MainMenu.race == 1)
        {
            GameObject obj = Instantiate(dwarfPrefab, dwarfStartingPosition.position, Quaternion.identity);
            // Depth is flattened to 0 whatever the start transform's z.
            obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0f);
            obj.name = "Player";
        }
        if (MainMenu.race == 2)
        {
            GameObject obj = Instantiate(elvePrefab, elveStartingPosition.position, Quaternion.identity);
            obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0f);
            obj.name = "Player";
        }
        if (MainMenu.race == 3)
        {
            GameObject obj = Instantiate(orcPrefab, orcStartingPosition.position, Quaternion.identity);
            obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0f);
            obj.name = "Player";
        }
        if (MainMenu.race == 4)
        {
            GameObject obj = Instantiate(humanPrefab, humanStartingPosition.position, Quaternion.identity);
            obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0f);
            obj.name = "Player";
        }

        // Needs MainMenu.race set to a value from 1 to 4; with the default −1 no ship is spawned
        // and this lookup finds no Player.
        player = GameObject.Find("Player").GetComponent<ShipHealth>();
        // GameObject.Find returns only active objects, so Pause must start active; it is hidden
        // right after.
        pauseMenu = GameObject.Find("Pause");
        winText.SetActive(false);
        pauseMenu.SetActive(false);

        if (instance != this)
        {
            instance.player = player;
            instance.pauseMenu = pauseMenu;
            instance.winText = winText;
        }
    }

    private void Update()
    {
        // Speed and velocity are zeroed before the move so the respawned ship carries no momentum.
        if (player.dead)
        {
            player.GetComponent<ShipMovement>().realSpeed = 0;
            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;



            player.gameObject.transform.position = lastCheckPointPos;
            player.hullHealth = player.maxHullHealth;
            player.sailHealth = player.maxSailHealth;
            player.crewHealth = player.maxCrewHealth;
            player.dead = false;
            player.UpdateUI();
            player.ChangeSpriteDamaged();
            player.CrewLeftAlive();
        }
        // Holding P sets shopping and freezes time until Unpause runs.
        if (Input.GetKey(KeyCode.P))
        {
            player.GetComponent<ShipMovement>().shopping = true;
            pauseMenu.SetActive(true);
           Time.timeScale = 0;
        }
        if (counterCitiesAlive <= 1)
        {
            Debug.Log("WIN");
            winText.SetActive(true);

        }
    }
    public void Unpause()
    {
        Time.timeScale = 1;

        player.GetComponent<ShipMovement>().shopping = false;
    }
}
