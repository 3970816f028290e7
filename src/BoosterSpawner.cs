/*
 * Every UpdatePeriod seconds, rolls a chance to drop one random booster prefab at a random child
 * of this object. The drop is clamped on X to the level bounds and tweened to Y 0.3, and
 * BoosterAlive blocks new spawns while it is true.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoosterSpawner : MonoBehaviour
{
    public List<GameObject> BoostersPrefabs = new List<GameObject>();

    [HideInInspector] public bool BoosterAlive;

    public static BoosterSpawner Instance { get; private set; }
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
        }

        // The first call waits one UpdatePeriod, then repeats at that interval.
        InvokeRepeating("SpawnBooster", Settings.Instance.UpdatePeriod, Settings.Instance.UpdatePeriod);
    }

    private void SpawnBooster()
    {
        //We are not spawning another booster if there is one already
        if (Random.Range(0, 100) < Settings.Instance.BoosterSpawnChance && !BoosterAlive)
        {
            GameObject booster =
                Instantiate(BoostersPrefabs[Random.Range(0, BoostersPrefabs.Count)]);
            booster.transform.position = Vector3.zero;
            // The checks below clamp X, with LevelBounds.x as the minimum and LevelBounds.y as the
            // maximum; a spawn point at X 12 with bounds (-5, 8) ends at 8.
            booster.transform.position = transform.GetChild(Random.Range(0, transform.childCount)).position;
            
            
            //Fix X
            if (booster.transform.position.x > GameController.Instance.LevelBounds.y)
                booster.transform.position = new Vector3(GameController.Instance.LevelBounds.y,
                    booster.transform.position.y, booster.transform.position.z);
            
            if (booster.transform.position.x < GameController.Instance.LevelBounds.x)
                booster.transform.position = new Vector3(GameController.Instance.LevelBounds.x,
                    booster.transform.position.y, booster.transform.position.z);

            LeanTween.moveY(booster, 0.3f, Settings.Instance.BoostersFallingTime).setEase(LeanTweenType.easeOutQuad);
            BoosterAlive = true;
        }
    }
}
