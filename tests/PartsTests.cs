/*
 * Tests single components and helpers apart from the lobby flow: ad showing, exception reporting,
 * Rect union, Helper methods, collision detection, scene loading, and the motion of the lobby
 * chicken, camera rig, billboard and egg. Several tests build a bare GameObject, add one component
 * and advance the engine with StandIn.Frame or wait commands. Facing is checked by comparing
 * forward vectors built from Euler angles rather than comparing rotations.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PartsTests : GameTest
{
    /// <summary>
    /// Forward vector after pitching by x and yawing by y degrees; Turned(0, 0) is Vector3.forward.
    /// </summary>
    static Vector3 Turned(float x, float y) => Quaternion.Euler(x, y, 0) * Vector3.forward;

    [Fact]
    public void AdsShowThroughAReadyIntegrationOfTheAskedType()
    {
        int calls = 0;
        Assert.True(Advertising.main.IsAdReady(AdType.Regular));
        Advertising.main.ShowAds(AdType.Regular, () => calls++);
        Assert.Equal(1, calls);
        Assert.Contains("AdNetwork: show Regular", Output.ToString());

        // Type 2 has no ready integration, so its callback is not run and calls stays 1.
        Assert.False(Advertising.main.IsAdReady((AdType)2));
        Advertising.main.ShowAds((AdType)2, () => calls++);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void ScriptExceptionsBecomeExceptionEventsButPlainLogsDoNot()
    {
        // A CameraFollow with nothing assigned throws a NullReferenceException on its first frame,
        // reported as an Exception event with condition, stack trace and Version.
        new GameObject("Rig").AddComponent<CameraFollow>();
        StandIn.Frame();
        var e = SpyAnalytics.Last("Exception");
        Assert.StartsWith("NullReferenceException", (string)e["Condition"]);
        Assert.Contains("CameraFollow", (string)e["Stack Trace"]);
        Assert.Equal("1.0", e["Version"]);

        // Plain, warning and error logs add no events.
        int events = SpyAnalytics.Events.Count;
        Debug.Log("log");
        Debug.LogWarning("warning");
        Debug.LogError("error");
        Assert.Equal(events, SpyAnalytics.Events.Count);
    }

    [Fact]
    public void UnionIsTheBoundingBox()
    {
        var r = new Rect(0, 0, 2, 2);
        Assert.Equal(r, r.Union());
        // No rects or a null array return the rect unchanged.
        Assert.Equal(r, r.Union((Rect[])null));
        Assert.Equal(r, r.Union(r));
        // x spans 0 to 4 and y -1 to 6.5 across (0,0)-(2,2), (1,-1)-(4,1) and (0.5,0.5)-(1.5,6.5).
        Assert.Equal(Rect.MinMaxRect(0, -1, 4, 6.5f), r.Union(new Rect(1, -1, 3, 2), new Rect(0.5f, 0.5f, 1, 6)));
    }

    [Fact]
    public void HelperReadsAttributesFindsConcreteInheritorsAndPicksAnyElement()
    {
        var doc = new XmlDocument();
        doc.LoadXml("<a x='1'/>");
        // A missing attribute gives the default, or an empty string when none is passed.
        Assert.Equal("1", doc.DocumentElement.GetXmlAttribute("x", "d"));
        Assert.Equal("d", doc.DocumentElement.GetXmlAttribute("y", "d"));
        Assert.Equal("", doc.DocumentElement.GetXmlAttribute("y"));

        // ChickenMoverBot is found, while ChickenMover and the base type itself are left out.
        var types = Helper.FindInheritorTypes<MonoBehaviour>().ToList();
        Assert.Contains(typeof(ChickenMoverBot), types);
        Assert.DoesNotContain(typeof(ChickenMover), types);
        Assert.DoesNotContain(typeof(MonoBehaviour), types);

        var items = new[] { 1, 2, 3 };
        // With the seeded Random, 100 picks from three items hit every item and nothing else.
        Assert.Equal(items, Enumerable.Range(0, 100).Select(i => items.Random()).Distinct().OrderBy(i => i));
    }

    [Fact]
    public void CollisionDetectorReportsCheckpointsAndCarsUntilDestroyed()
    {
        var me = new GameObject("Me", typeof(BoxCollider));
        var detector = me.AddComponent<CollisionDetector>();
        var hits = new List<string>();
        // Each checkpoint entry records its kind and the x of the reported position; car hits add
        // "car".
        detector.OnCheckPointCollision.AddListener((p, at) => hits.Add(p + "@" + at.x));
        detector.OnCarCollision.AddListener(() => hits.Add("car"));
        // One object per tag at x 10, 20, 30, 40 and 50; the road tags are triggers, Car is solid.
        var tags = new[] { "RoadStart", "RoadCenterToStart", "RoadCenterToEnd", "RoadEnd", "Car" };
        for (int i = 0; i < tags.Length; i++)
        {
            var other = new GameObject(tags[i], typeof(BoxCollider)) { tag = tags[i] };
            other.GetComponent<BoxCollider>().isTrigger = tags[i] != "Car";
            other.transform.position = new Vector3(10 * i + 10, 0, 0);
        }
        // Stepping onto each object and running a frame fires one callback per tag, in tag order.
        for (int i = 0; i < tags.Length; i++)
        {
            me.transform.position = new Vector3(10 * i + 10, 0, 0);
            StandIn.Frame();
        }
        Assert.Equal(new[] { "Start@10", "CenterToStart@20", "CenterToEnd@30", "End@40", "car" }, hits);

        // After destruction, invoking the events directly adds nothing, so the listeners are gone.
        Object.Destroy(me);
        StandIn.Frame();
        detector.OnCarCollision.Invoke();
        detector.OnCheckPointCollision.Invoke(PlayerPosition.End, Vector3.zero);
        Assert.Equal(5, hits.Count);
    }

    [Fact]
    public void SceneLoaderGoesToTheNextAndToTheStartScene()
    {
        // Each LoadNextScene moves one scene on from the active one: Loading to MainMenu, then to
        // SampleScene.
        foreach (var next in new[] { "MainMenu", "SampleScene" })
        {
            new GameObject("Loader").AddComponent<SceneLoader>().LoadNextScene();
            Do("wait 0.02");
            Assert.Equal(next, SceneManager.GetActiveScene().name);
        }
        // The loader on UI goes back to the first scene, Loading.
        Find<SceneLoader>("UI").LoadStartScene();
        Do("wait 0.02");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DraggingInTheLobbyTurnsTheShownChicken()
    {
        // A drag of 30 turns the lobby chicken -6 degrees about y, a fifth of the drag with the
        // opposite sign.
        Do("wait 2", "drag 30");
        Assert.Equal(Turned(0, -6), GameObject.Find("Rocky").transform.localRotation * Vector3.forward);
    }

    [Fact]
    public void CameraRigStaysOneUnitAlongThePlayersForward()
    {
        SceneManager.LoadScene(2);
        Do("wait 0.1");
        // After Rotate and one more frame the rig sits exactly one unit along +x from the player.
        Find<ChickenRoad.CameraController>("CameraRig").Rotate();
        Do("wait 0.02");
        var player = GameController.Instance.GetPlayerChickenPos().position;
        Assert.Equal(player + Vector3.right, GameObject.Find("CameraRig").transform.position);
    }

    [Fact]
    public void BillboardFacesAwayFromTheMainCamera()
    {
        Do("wait 2");
        var board = new GameObject("Board").AddComponent<BillboardFacing>().transform;
        board.position = new Vector3(5, 0.5f, -5);
        Do("wait 0.02");
        // Placed at (5, 0.5, -5), the board is expected to face along +x after one frame.
        Assert.Equal(Vector3.right, board.forward);
    }

    [Fact]
    public void EggTiltsThenSwingsUprightAndBackAgain()
    {
        Do("wait 2");
        var egg = new GameObject("Egg").AddComponent<EggShaker>().transform;
        StandIn.Frame();
        // Pitched -15 degrees at first and still at 0.96 s, upright about 1.5 s in, then pitched
        // again after another 0.5 s.
        Assert.Equal(Turned(-15, 0), egg.forward);
        Do("wait 0.96");
        Assert.Equal(Turned(-15, 0), egg.forward);
        Do("wait 0.52");
        Assert.Equal(Vector3.forward, egg.forward);
        Do("wait 0.5");
        Assert.Equal(Turned(-15, 0), egg.forward);
    }
}
