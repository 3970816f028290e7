using UnityEngine;

/// <summary>
/// Drives the car along world z at Speed units per second; past the far end of the road it goes
/// back to the pool. Listed in GameController.Cars while active.
/// </summary>
public class CarMover : MonoBehaviour
{
    public float Speed;
    [SerializeField] private float _roadEnd = 130;

    private void OnEnable()
    {
        if (GameController.Instance)
            GameController.Instance.Cars.Add(this);
    }

    private void OnDisable()
    {
        if (GameController.Instance)
            GameController.Instance.Cars.Remove(this);
    }

    private void Update()
    {
        transform.position += new Vector3(0, 0, Speed * Time.deltaTime);
        if (Speed > 0 ? transform.position.z > _roadEnd : transform.position.z < -_roadEnd)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The collider's world box with -z as rect x and x as rect y, as ChickenMoverBot maps it.
    /// </summary>
    public Rect CollisionRect
    {
        get
        {
            var b = GetComponentInChildren<BoxCollider>().bounds;
            return Rect.MinMaxRect(-b.max.z, b.min.x, -b.min.z, b.max.x);
        }
    }
}
