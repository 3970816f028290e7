/*
 * Steers a bot chicken by predicting car collisions on its current leg. Each leg is split at its
 * midpoint; the bot aims for the next of posFrom, midpoint or posTo ahead of it and falls back to
 * the one behind it. Once per control delay, it steps its own and each car's collision rect
 * forward in time. It advances if no car meets it before it arrives, or if the hit comes after it
 * could both retreat and decide again; otherwise it backs up.
 */
using System;
using System.Linq;
using ChickenRoad.Const;

public class ChickenMoverBot : ChickenMover
{
    float _controlDelay;
    public override void OnInit()
    {
        Speed = Settings.Instance.BotSpeed;
        _controlDelay = GameController.Instance.GetBotControlDelay();
        // Starts the animation at a random phase so bots do not move in step.
        GetComponentInChildren<UnityEngine.Animator>().ForceStateNormalizedTime(UnityEngine.Random.Range(0f, 1f));
    }

    public override void OnControl()
    {
        // Speed is zero after the final waypoint, which ends all control.
        if (Speed == 0)
            return;

        // With posFrom 0 and posTo 11.4, x 3 gives begin 5.7 and end 0, while x 8 gives begin 11.4
        // and end 5.7.
        var begin = PathPosition > 0.5f ? CurrPath.posTo : (CurrPath.posTo + CurrPath.posFrom) / 2;
        var end = PathPosition <= 0.5f ? CurrPath.posFrom : (CurrPath.posTo + CurrPath.posFrom) / 2;

        // This check runs every frame, not only at decisions, so a retreating bot halts within 0.5
        // of its fallback point.
        if (Direction == Direction.Negative && Math.Abs(end - transform.position.x) < 0.5f)
        {
            Stop();
        }

        _controlDelay -= UnityEngine.Time.deltaTime;

        if (_controlDelay > 0)
        {
            return;
        }

        _controlDelay = GameController.Instance.GetBotControlDelay();

        var toBeginTime = Math.Abs((begin - transform.position.x) / Speed);
        var toEndTime = Math.Abs((end - transform.position.x) / Speed);

        // Stays at MaxValue when no car collides before the bot reaches begin, which leads to
        // moving forward.
        var minCollideTime = float.MaxValue;

        foreach (var car in GameController.Instance.Cars)
        {
            float timeToCollide;
            var collide = IsCollide(car, toBeginTime, out timeToCollide);

            if (collide && timeToCollide < minCollideTime)
            {
                minCollideTime = timeToCollide;
            }
        }

        if (minCollideTime > toBeginTime)
        {
            MoveForward();
        }
        else if (minCollideTime > toEndTime && minCollideTime > _controlDelay)
        {
            MoveForward();
        }
        else
        {
            MoveBack();
        }
    }


    internal class ColInfo
    {
        public float t1;
        public float t2;
        public float tc1;
        public float tc2;
        public UnityEngine.Rect rect;
        public string name;
    }

    private bool IsCollide(CarMover car, float checkTime, out float timeToCollide)
    {
        var checkStep = 0.1f;
        var rect1 = CollisionRect;

        var rect2 = car.CollisionRect;

        // Samples every 0.1 seconds up to checkTime, assuming the bot moves forward along its leg.
        // A checkTime under 0.1 tests nothing and returns false.
        for (var t = checkStep; t <= checkTime; t += checkStep)
        {
            rect1.position += new UnityEngine.Vector2(0, checkStep * Speed * (int)(CurrPath.dir));
            rect2.position -= new UnityEngine.Vector2(checkStep * car.Speed, 0);

            if (rect1.Overlaps(rect2))
            {
                timeToCollide = t;
                return true;
            }
        }
        timeToCollide = 0;
        return false;
    }

    public UnityEngine.Rect CollisionRect
    {
        get
        {
            var c = gameObject.GetComponent<UnityEngine.BoxCollider>();
            var p = new UnityEngine.Vector3[] {
                transform.TransformPoint(c.center.x + c.size.x/2, c.center.y, c.center.z + c.size.z /2),
                transform.TransformPoint(c.center.x + c.size.x/2, c.center.y, c.center.z - c.size.z /2),
                transform.TransformPoint(c.center.x - c.size.x/2, c.center.y, c.center.z + c.size.z /2),
                transform.TransformPoint(c.center.x - c.size.x/2, c.center.y, c.center.z - c.size.z /2)
            };
            // Rect x is world -z and rect y is world x. The rect is built from the four corners of
            // this object's BoxCollider at its centre height.
            return UnityEngine.Rect.MinMaxRect(p.Min(x => -x.z), p.Min(x => x.x), p.Max(x => -x.z), p.Max(x => x.x));
        }
    }

    private bool IsCarNear(UnityEngine.GameObject car)
    {
        var carRect = GetCollisionRect(car);
        return transform.position.z > carRect.xMin && transform.position.z < carRect.xMax;
    }
    private UnityEngine.Rect GetCollisionRect(UnityEngine.GameObject obj)
    {
        var boxCollider = obj.GetComponent<UnityEngine.BoxCollider>();
        // Unlike CollisionRect, this maps world +z to rect x.
        return new UnityEngine.Rect(obj.transform.position.z + boxCollider.center.z - boxCollider.size.z / 2, obj.transform.position.x + boxCollider.center.x - boxCollider.size.x / 2,
        boxCollider.size.z, boxCollider.size.x);
    }

}
