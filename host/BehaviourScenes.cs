// Small scenes: `MovieScene` (the speed game's movie; MyTest takes Escape back to MAINUI),
// `MyTestTT` (MyTestTT posting its 12 test users through the NetworkMgr beside it) and `Behaviours`
// (the small behaviours no game scene points at, each placed as its fields ask).
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static readonly bool smallScenes = Add("MovieScene", MovieScene) && Add("MyTestTT", TestUsers) && Add("Behaviours", Behaviours);

        static void MovieScene()
        {
            Part<MyTest>(null, "Movie").isOpen = true;
        }

        // NetworkMgr's answers refresh the hub's texts through MagicDataMgr.instance: a bare one is here.
        static void TestUsers()
        {
            Part<MagicDataMgr>(null, "MagicDataMgr");
            Part<MyTestTT>(null, "MyTestTT").NM = Part<NetworkMgr>(null, "NetworkMgr");
        }

        static void Behaviours()
        {
            // The grenade's line (`tap AntitankGrende.CallRendererLine 10`), aimed 30 degrees up to the right.
            AntitankGrende grenade = On<AntitankGrende>(Part<LineRenderer>(null, "GrenadeLine").gameObject);
            grenade.count = 4;
            grenade.player = Child(null, "Aim").transform;
            grenade.player.localEulerAngles = new Vector3(-30f, 90f, 0f);
            grenade.antitank = Child(null, "Launcher").transform;
            grenade.antitank.position = new Vector3(1f, 2f, 3f);
            // A parabola from 1 m above a floor: five markers cloned from Sphere, the line ends where it hits.
            On<BoxCollider>(Spot("Ground", new Vector3(0f, -0.5f, 0f))).size = new Vector3(30f, 1f, 30f);
            ParabolaRay ray = Part<ParabolaRay>(null, "ParabolaRay");
            ray.transform.position = Vector3.up;
            (ray.a, ray.space, ray.density) = (-0.3f, 1f, 5);
            ray.line = On<LineRenderer>(ray.gameObject);
            ray.sphere = Child(null, "Sphere");
            // A thin post 2 m out, just under where a flatter curve (a = -0.01) passes.
            On<BoxCollider>(Spot("Post", new Vector3(0f, 0.92f, 2f))).size = new Vector3(1f, 0.04f, 0.1f);

            NavigationFixedPath nav = Part<NavigationFixedPath>(null, "Navigator");
            nav.pathPoints = new[] { Vector3.zero, new Vector3(0f, 0f, 2f), new Vector3(2f, 0f, 2f) }.Select((p, i) => Spot("PathPoint" + i, p)).ToArray();
            Part<Rotate>(null, "Rotate");
            RotateVector3Other other = Part<RotateVector3Other>(null, "RotateVector3Other");
            other.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            other.vec = new Vector3(0f, 2f, 0f);
            RotateTuoluo top = Part<RotateTuoluo>(null, "RotateTuoluo");
            top.target = top.transform;
            Part<SpeedMove>(null, "SpeedMove").transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            Run run = Part<Run>(null, "Run");
            run.target = Spot("RunTarget", new Vector3(0f, 0f, 10f)).transform;
            AddButton(null, "ShootButton", () => run.StartShoot(run.target));
            Part<RotationTest>(null, "RotationTest");

            // A chaser (Testlook) homing on the Player-tagged box, knocked back where it hits.
            GameObject player = Spot("Player", new Vector3(-50f, 0f, 10f));
            player.tag = "Player";
            On<BoxCollider>(player);
            Testlook chaser = Part<Testlook>(null, "Chaser");
            chaser.transform.position = new Vector3(-50f, 0f, 0f);
            (chaser.moveSpeed, chaser.rotateSpeed) = (6, 5);
            On<Rigidbody>(chaser.gameObject);
            On<SphereCollider>(chaser.gameObject);
            // A top (PlayerCollision) against a Cube, which pushes it away.
            PlayerCollision pushed = Part<PlayerCollision>(null, "Top");
            pushed.transform.position = new Vector3(50f, 0f, 0f);
            On<Rigidbody>(pushed.gameObject);
            On<SphereCollider>(pushed.gameObject);
            On<BoxCollider>(Spot("Cube", new Vector3(50.8f, 0.3f, 0f)));
        }

        static GameObject Spot(string name, Vector3 at)
        {
            GameObject go = Child(null, name);
            go.transform.position = at;
            return go;
        }
    }
}
