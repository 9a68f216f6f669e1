/*
 * Keeps Health clamped between 0 and MaxHealth and shows it as the fill of a UI Image, e.g. 25 of
 * 100 fills a quarter.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public float MaxHealth = 100;
    public float Health;
    [SerializeField] private Image HealthBarImage;

    public void AddHealth(int health)
    {
        Health += health;
        if (Health > MaxHealth)
            Health = MaxHealth;
        UpdateHealthUI();
    }
    public void SubstractHealth(int health)
    {
        Health -= health;
        if (Health <= 0)
            Health = 0;
        UpdateHealthUI();
    }

    public void UpdateHealthUI()
    {
        HealthBarImage.fillAmount = (1 / MaxHealth) * Health;
    }
}
