using System.Collections;
using ChickenRoad.Const;
using UnityEngine;

/// <summary>
/// Puts a pooled car at this point, scattered along z, every MinTime to MaxTime seconds.
/// </summary>
public class CarSpawner : MonoBehaviour
{
    public Direction _direction;
    public float CarSpawnScatter;
    public float MinTime;
    public float MaxTime;
    public float MinSpeed;
    public float MaxSpeed;

    private IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(MinTime, MaxTime));
            var car = PoolContainer.Instance.GetCar();
            car.transform.position = transform.position + new Vector3(0, 0, Random.Range(-CarSpawnScatter, CarSpawnScatter));
            car.transform.rotation = Quaternion.Euler(0, _direction == Direction.Negative ? 180 : 0, 0);
            car.Speed = (int)_direction * Random.Range(MinSpeed, MaxSpeed);
        }
    }
}
