/*
 * Holding the mouse button moves the player forward; releasing it backs the chicken up to its
 * leg's start, where it stops. Speed is recomputed every frame from the boost and doubled in god
 * mode.
 */
using ChickenRoad.Const;

public class ChickenMoverPlayer : ChickenMover
{
    public override void OnInit()
    {
        transform.position = new UnityEngine.Vector3(CurrPath.posFrom, 0, 0);
        Speed = Settings.Instance.PlayerSpeed;
        // Needs a ChickedData entry whose charID equals CurrentChicken.
        CreateAvatar(GameController.Instance.ChickedData.Find(n => n.charID == Player.Instance.CurrentChicken).chikenPrefab, true);
        Settings.Instance.bSkinOriginal = Settings.Instance.bCurrentSkin;
    }

    public override void OnControl()
    {       
        bool mouse = UnityEngine.Input.GetMouseButton(0);        
        Speed = Settings.Instance.PlayerSpeed * Settings.Instance.PlayerSpeedBoost;

        if (Settings.Instance.GodMode)
        {
            Speed = Speed * 2;
        }

        if (mouse)
        {
            MoveForward();
        }
        else
        {
            if (IsBeginWP())
            {
                Stop();
            }
            else
            {
                MoveBack();
            }
        }
    }
}
