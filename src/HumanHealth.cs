/*
 * Treats a city as beaten once all its defence cannons are destroyed. After 1 second, and then
 * every 0.5 s, CheckDefenses checks each CannonHealth. If none stand, it removes the city, shows
 * the win text, drops an upgrade and decrements GameMaster.counterCitiesAlive. Bullet hits lower
 * CityHealth by 10.
 */
using UnityEngine;

public class HumanHealth : MonoBehaviour
{
    GameObject createUpgrade;
    public GameObject upgrade;


    public float CityHealth;
    public float MaxCityHealth;

    public CannonHealth[] defenses;

    public GameObject WinText;


    private void Start()
    {
        CityHealth = MaxCityHealth;
        InvokeRepeating("CheckDefenses", 1f, 0.5f);
        WinText.SetActive(false);
    }

    public void CheckDefenses()
    {
        // An empty defenses array counts as all destroyed, so the city falls at the first check.
        bool destroyedDefenses = true;

        for(int i = 0; i < defenses.Length; i++)
        {
            if (defenses[i].destroyed == false)
            {
                destroyedDefenses = false;
            }
        }
        if (destroyedDefenses)
        {
            // Destroy is deferred to the end of the frame, so the lines below still run.
            Destroy(gameObject);
            WinText.SetActive(true);
            createUpgrade = Instantiate(upgrade, transform.position, transform.rotation);
            createUpgrade.transform.up = Vector2.up;
            GameMaster.counterCitiesAlive--;

        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Bullet")
            ReceiveDamage();
    }

    private void ReceiveDamage()
    {
        CityHealth -= 10;
    }
}
