using UnityEngine;

namespace ChickenRoad
{
    /// <summary>
    /// The race camera rig: turns half a turn for each new leg and back on Reset.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        public CameraFollow Follow;

        private Quaternion _startRotation;

        private void Awake()
        {
            _startRotation = transform.rotation;
        }

        public void Rotate()
        {
            transform.Rotate(new Vector3(0, 180, 0));
        }

        public void Reset()
        {
            transform.rotation = _startRotation;
        }

        public void FacePLayer()
        {
            transform.LookAt(GameController.Instance.GetPlayerChickenPos());
        }
    }
}
