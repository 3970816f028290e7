/*
 * Holds Inspector-editable lane values: car scatter, spawn time range and car speed range.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanePrefs : MonoBehaviour
{
    public float CarScatter = 1.4f;
    public float MinSpawnTime = 3;
    public float MaxSpawnTime = 6;
    public float MinCarSpeed = 20;
    public float MaxCarSpeed = 30;
}
