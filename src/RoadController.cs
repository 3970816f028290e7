using UnityEngine;

public class RoadController : MonoBehaviour
{
}
