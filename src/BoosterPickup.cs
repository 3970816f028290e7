using UnityEngine;

/// <summary>
/// A booster on the road: the player's chicken picking it up gets its effect, and the spawner may
/// drop the next one.
/// </summary>
public class BoosterPickup : MonoBehaviour
{
    public enum Effect { Phoenix, Skin, Tiny }

    [SerializeField] private Effect _effect;

    private void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<ChickenMoverPlayer>() == null)
            return;

        col.gameObject.AddComponent(_effect == Effect.Phoenix ? typeof(BoosterPhoenix) : _effect == Effect.Skin ? typeof(BoosterSkin) : typeof(BoosterTiny));
        BoosterSpawner.Instance.BoosterAlive = false;
        Destroy(gameObject);
    }
}
