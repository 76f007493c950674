/*
 * Switches between day and night by activating DayObjects when WeatherStyle is 1 and NightObjects
 * when it is 2; any other value deactivates both sets. Setting WeatherStyle alone changes nothing
 * until WeatherChange runs.
 */
using UnityEngine;

public class WeatherHandler : MonoBehaviour
{
    public static WeatherHandler Instance;

    public int WeatherStyle = 1;            //1 Day, 2 Night
    public GameObject[] DayObjects;         //Day Sky And Light
    public GameObject[] NightObjects;       //Night Sky And Light

    void Awake()
    {
        Instance = this;
    }

    public void WeatherChange()
    {
        for (int i = 0; i < DayObjects.Length; i++)
        {
            DayObjects[i].SetActive(WeatherStyle == 1);
        }
        for (int i = 0; i < NightObjects.Length; i++)
        {
            NightObjects[i].SetActive(WeatherStyle == 2);
        }
    }
}
