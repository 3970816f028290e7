/*
 * Each frame aims the object at the main camera, then turns it 180° about Y.
 */
using UnityEngine;

public class BillboardFacing : MonoBehaviour {

	void Update () {
        transform.LookAt(Camera.main.transform);
        transform.Rotate(new Vector3(0, 180, 0));
	}
}
