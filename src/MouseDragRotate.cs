/*
 * Each frame, every touch that hits a collider spins that object about its Y axis.
 */
using UnityEngine;

public class MouseDragRotate : MonoBehaviour
{
    public float speed = 0.2f;

    void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit))
            {
                Vector3 direction = touch.deltaPosition;
                // A 10-pixel drag right with speed 0.2 turns it -2 degrees.
                hit.transform.Rotate(new Vector3(0, -direction.x * speed, 0));
            }
        }
    }
}
