/*
 * Turns physics contacts into events: entering a trigger tagged as one of four road checkpoints
 * raises OnCheckPointCollision with the matching PlayerPosition, and a solid hit on an object
 * tagged Car raises OnCarCollision. All listeners are dropped when this object is destroyed.
 */
using UnityEngine;
using UnityEngine.Events;

public class CheckPointCollisionEvent : UnityEvent<PlayerPosition, UnityEngine.Vector3> { };
public class CollisionDetector : MonoBehaviour
{
    public CheckPointCollisionEvent OnCheckPointCollision = new CheckPointCollisionEvent();
    public UnityEvent OnCarCollision = new UnityEvent();

    void OnTriggerEnter(Collider col)
    {
        // The position passed on is the touched trigger's, not this object's.
        var pos = col.transform.position;
        // The checks are separate ifs, but a GameObject has one tag, so at most one event fires
        // per contact.
        if (col.gameObject.CompareTag("RoadCenterToEnd"))
        {
            OnCheckPointCollision.Invoke(PlayerPosition.CenterToEnd, pos);
        }

        if (col.gameObject.CompareTag("RoadCenterToStart"))
        {
            OnCheckPointCollision.Invoke(PlayerPosition.CenterToStart, pos);
        }

        if (col.gameObject.CompareTag("RoadEnd"))
        {
            OnCheckPointCollision.Invoke(PlayerPosition.End, pos);
        }

        if (col.gameObject.CompareTag("RoadStart"))
        {
            OnCheckPointCollision.Invoke(PlayerPosition.Start, pos);
        }
    }

    void OnCollisionEnter(Collision col)
    {
        Debug.Log("COLLIS" + col);
        if (col.gameObject.CompareTag("Car"))
        {
            OnCarCollision.Invoke();
        }
    }

    void OnDestroy()
    {
        OnCarCollision.RemoveAllListeners();
        OnCheckPointCollision.RemoveAllListeners();
    }
}
