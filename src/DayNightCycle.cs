using UnityEngine;

/// <summary>
/// Turns day into night and back every cycleTime seconds; static, so EnemyHealth reads it.
/// </summary>
public class DayNightCycle : MonoBehaviour
{
    public static bool day = true;
    public float cycleTime = 60;

    void Start()
    {
        InvokeRepeating("ChangeDay", cycleTime, cycleTime);
    }

    void ChangeDay()
    {
        day = !day;
    }
}
