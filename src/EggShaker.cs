using UnityEngine;

/// <summary>
/// Tilts the egg forward, then after one second swings it back to upright with an elastic ease,
/// repeating ping-pong.
/// </summary>
public class EggShaker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.Rotate(new Vector3(-15f, 0f, 0f));
        LeanTween.rotateLocal(this.gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutElastic).setDelay(1f).setLoopPingPong();
    }
}
