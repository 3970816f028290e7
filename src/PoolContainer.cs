using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The car pool, kept across scene loads; pooled cars are its children.
/// </summary>
public class PoolContainer : MonoBehaviour
{
    [SerializeField] private GameObject _carPrefab;

    private List<CarMover> _cars = new List<CarMover>();

    public static PoolContainer Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public CarMover GetCar()
    {
        var car = _cars.Find(c => !c.gameObject.activeSelf);
        if (car == null)
        {
            car = Instantiate(_carPrefab, transform).GetComponent<CarMover>();
            _cars.Add(car);
        }
        car.gameObject.SetActive(true);
        return car;
    }

    public void ReleaseAllCars()
    {
        foreach (var car in _cars)
        {
            car.gameObject.SetActive(false);
        }
    }
}
