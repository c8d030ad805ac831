/*
 * Checks the HUD, minimap, compass, gauge, cloud and logging scripts. Each test wires their fields
 * by name with Engine.Set, steps frames, and reads back UI state, transforms, audio and the lines
 * in Engine.Log. Where a component needs its references from the start, its host object stays
 * inactive until every field is set. Logging scripts are checked against the exact lines in
 * Engine.Log, which a test clears between phases.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : SceneTest
{
    /// <summary>
    /// Builds a UI object carrying a RectTransform and the wanted component, and returns that
    /// component.
    /// </summary>
    static T Ui<T>(string name) where T : Component => Obj(name, typeof(RectTransform), typeof(T)).GetComponent<T>();

    [Fact]
    public void MiniMapFollowsThePlayerTurnsThePinAndShowsAFarBoss()
    {
        var player = Obj("Player");
        player.transform.position = new Vector3(10, 20, 30);
        player.transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject cam = Obj("MiniCam"), boss = Obj("Boss");
        boss.transform.position = new Vector3(10, 0, 530);
        Image pin = Ui<Image>("Pin"), icon = Ui<Image>("BossIcon");
        var map = Obj("MiniMap").AddComponent<MiniMapScript>();
        // Wires MiniMapScript's player, minimap camera, boss, player pin and boss icon by field
        // name.
        foreach (var (f, v) in new (string, object)[] { ("Player", player), ("Camera", cam), ("Boss", boss), ("Pin", pin), ("BossIMG", icon) })
            Engine.Set(map, f, v);
        Engine.Step();
        // The minimap camera copies the player's x and z and sits at height 1000. The pin's z
        // angle copies the player's yaw of 90.
        Near(new Vector3(10, 1000, 30), cam.transform.position);
        Near(90f, pin.transform.eulerAngles.z);
        Assert.False(icon.enabled); // 500 is within 0.6 x 1000
        // The icon is placed 50 units out, opposite the boss's flat world direction from the
        // player: a boss due +z gives (0,-50) and, below, a boss due +x gives (-50,0). It is
        // placed even while hidden.
        Near(new Vector3(0, -50, 0), icon.transform.localPosition);

        boss.transform.position = new Vector3(710, 0, 30);
        Engine.Step();
        // At 700 away the boss is beyond 600, so its icon shows.
        Assert.True(icon.enabled);
        Near(new Vector3(-50, 0, 0), icon.transform.localPosition);
    }

    [Fact]
    public void CompassStripMovesAndFillsTheNImageWithTheHeading()
    {
        var player = Obj("Player");
        player.transform.position = new Vector3(100, 50, -30); // away from the origin
        var meter = Obj("Meter").AddComponent<DirectionMeter>();
        var marks = new[] { "N", "NE", "E", "SE", "S", "SW", "W", "NW" }.ToDictionary(n => n, n => Ui<Image>(n));
        foreach (var m in marks) Engine.Set(meter, m.Key, m.Value);
        Engine.Set(meter, "Player", player);
        Image n = marks["N"];
        Engine.Step();
        Assert.Equal(Image.Type.Filled, n.type);
        // At yaw 0 the N mark sits at x 1040.04 and is fully filled. The script sets its image
        // type to Filled.
        Near(new Vector3(1040.04f, 400, 0), n.transform.localPosition);
        Assert.Equal(1f, n.fillAmount);

        player.transform.rotation = Quaternion.Euler(0, 150, 0); // turning right, 30 from the back
        Engine.Step();
        // x scales with what is left of the half turn: 1040.04 x (180 - 150) / 180 = 173.34.
        Near(173.34f, n.transform.localPosition.x);
        Assert.Equal((int)Image.OriginHorizontal.Left, n.fillOrigin);
        // For an angle a measured from the back, the fill is 1 - (a - 22.5) / 22.5. Here a = 30
        // gives 2/3, filled from the left while turning right.
        Near(2 / 3f, n.fillAmount);

        player.transform.rotation = Quaternion.Euler(0, 220, 0); // turning left, 40 from the back
        Engine.Step();
        Assert.Equal((int)Image.OriginHorizontal.Right, n.fillOrigin);
        // Turning left fills from the right instead: a = 40 gives 1 - 17.5/22.5, about 0.22.
        Near(1 - 17.5f / 22.5f, n.fillAmount);

        player.transform.rotation = Quaternion.Euler(0, 260, 0); // 80 from the back: fill below 0
        Engine.Step();
        Assert.Equal(0f, n.fillAmount);
    }

    [Fact]
    public void CompassRingHasTwentyFourMarksTurnsWithYawAndShowsHeightAndAlarm()
    {
        var player = Obj("Player");
        player.transform.position = new Vector3(0, 120, 0);
        player.transform.rotation = Quaternion.Euler(0, 30, 0);
        var ring = Obj("Ring");
        var mark = Ui<Image>("Mark");
        mark.transform.localScale = new Vector3(2, 4, 1);
        var label = Ui<TextMeshProUGUI>("Label");
        // The mark, label and holder go through Engine.Prefab. The ring is then filled with
        // copies, each with label text on the first child of its first child.
        Engine.Prefab(mark.gameObject); Engine.Prefab(label.gameObject); var holder = Engine.Prefab(Obj("Holder"));
        TextMeshProUGUI height = Ui<TextMeshProUGUI>("Height");
        Image alarm = Ui<Image>("Alarm");
        var hud = Obj("Hud");
        // The hud stays inactive while its fields are set, so it first runs with every reference
        // in place.
        hud.SetActive(false);
        var ui = hud.AddComponent<UIApear>();
        foreach (var (f, v) in new (string, object)[] { ("parent", ring), ("TextParent", holder), ("Test", mark), ("Text", label),
            ("Height", height), ("AlartPanel", alarm), ("Player", player), ("radius", 100f) })
            Engine.Set(ui, f, v);
        hud.SetActive(true);
        Engine.Step();

        Assert.Equal(24, ring.transform.childCount);
        string[] points = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
        for (int i = 0; i < 24; i++)
        {
            Transform m = ring.transform.GetChild(i);
            var text = m.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>();
            // Every third mark (0, 45, 90 and so on, in degrees) carries a compass point. The
            // others show their angle, such as 15 or 30.
            Assert.Equal(i % 3 == 0 ? points[i / 3] : (15 * i).ToString(), text.text);
            float a = i * 15 * Mathf.Deg2Rad;
            // Marks are 15 degrees apart on a circle of radius 100, measured clockwise from +y.
            // For example, mark 6, at 90 degrees, sits at (100,0).
            Near(new Vector3(Mathf.Sin(a) * 100, Mathf.Cos(a) * 100, 0), m.localPosition, 0.05f);
            Near(new Vector3(0.5f, 0.25f, 1), text.transform.localScale, 1e-4f); // 1 / the mark's scale: finite
        }
        // The ring turns about z by the player's yaw of 30. The height text shows the player's y
        // followed by m.
        Near(30f, ring.transform.eulerAngles.z);
        Assert.Equal("120m", height.text);
        Assert.Equal(Color.white, height.color);
        Assert.False(alarm.enabled);

        player.transform.position = new Vector3(0, 49, 0);
        Engine.Step();
        Assert.Equal("49m", height.text);
        Near(0f, Quaternion.Angle(Quaternion.identity, ring.transform.GetChild(5).GetChild(0).GetChild(0).rotation), 0.1f); // labels upright
        // At 49 the height text turns red, and the alarm stays off until the player is at -5.
        Assert.Equal(Color.red, height.color);
        Assert.False(alarm.enabled);

        player.transform.position = new Vector3(0, -5, 0);
        Engine.Step();
        Assert.True(alarm.enabled);
        // The alarm alpha swings between -0.8 and 0.8: it starts at -0.8 and is back up at 0.8
        // after another 59 frames.
        Near(-0.8f, alarm.color.a);
        Engine.Run(59 / 60f); // half a pulse: pi rad a second
        Near(0.8f, alarm.color.a);
    }

    [Fact]
    public void AltimeterShowsHeightLoopsTheAlarmAndFadesAndStopsTheBossLow()
    {
        var player = Obj("Player", typeof(AudioSource));
        player.transform.position = new Vector3(0, 250, 0);
        var chest = Obj("Chest", typeof(Animator), typeof(Boss_Attack));
        Obj("Boss").AddComponent<Weak>().enabled = false; // Boss_Attack reads its stage flags
        Slider gauge = Ui<Slider>("Height"), danger = Ui<Slider>("Danger");
        Image handle = Ui<Image>("Handle"), fade = Ui<Image>("Fade");
        fade.color = new Color(0, 0, 0, 0);
        var clip = AudioClip.Create("alarm", 44100 * 5, 1, 44100, false);
        var alt = Obj("Altimeter").AddComponent<PlayerHeight>();
        foreach (var (f, v) in new (string, object)[] { ("Height", gauge), ("DangerPos", danger), ("Image", handle),
            ("fadePanel", fade), ("Player", player), ("Boss", chest), ("cation", clip) })
            Engine.Set(alt, f, v);
        var sound = player.GetComponent<AudioSource>();
        Engine.Step();
        // The gauge reads height / 500, so 250 gives 0.5. The danger marker sits at 0.1, which is
        // 50 on the same scale.
        Near(0.5f, gauge.value);
        Near(0.1f, danger.value);
        Assert.False(sound.isPlaying);

        player.transform.position = new Vector3(0, 50, 0);
        Engine.Run(2.4f); // 144 frames: the clip reaches 4.3 s and goes back to 2
        Assert.True(sound.isPlaying && alt.danger);
        Assert.Same(clip, sound.clip);
        Assert.InRange(sound.time, 2.05f, 2.2f);
        Assert.Equal(255f, handle.color.r);
        // The handle's red channel is set to 255, not 1, and its green follows cos(3 x time). 144
        // frames are 2.4 s, which gives cos(7.2).
        Near(Mathf.Cos(144 * 3 / 60f), handle.color.g);
        // At this height the Boss_Attack on the chest stays enabled.
        Assert.True(chest.GetComponent<Boss_Attack>().enabled);

        player.transform.position = new Vector3(0, 100, 0);
        Engine.Step();
        Assert.False(sound.isPlaying || alt.danger);
        // Back at 100 the alarm stops, danger clears and the handle returns to white.
        Assert.Equal(Color.white, handle.color);

        player.transform.position = new Vector3(0, 15, 0);
        Engine.Step();
        // At 15 Boss_Attack is switched off.
        Assert.False(chest.GetComponent<Boss_Attack>().enabled);
        Engine.Run(1f); // still low: one fade
        Near(1f, fade.color.a); // faded out
        player.transform.position = new Vector3(0, 100, 0);
        Engine.Run(1.5f);
        // Back up, the fade runs the other way: about half after 1.5 s, and fully clear after 0.6
        // s more.
        Near(0.5f, fade.color.a, 0.03f);
        Engine.Run(0.6f);
        Assert.Equal(0f, fade.color.a); // and in again
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(typeof(Weak_L), "L")]
    [InlineData(typeof(Weak_R), "R")]
    public void WeakGaugeShowsTheActiveWeakPointOfItsSide(System.Type gaugeType, string side)
    {
        var parts = new[] { "Elbow", "Knee", "Shoulder" }.Select(n => Obj(n, typeof(MeshRenderer), typeof(Weak_Attack_Count))).ToArray();
        // Only one part is active at a time, and the gauge names that part and shows its count.
        parts[1].SetActive(false);
        parts[2].SetActive(false);
        var label = Ui<TextMeshProUGUI>("Label");
        var slider = Ui<Slider>("WeakHP");
        var gauge = Obj("Gauge").AddComponent(gaugeType);
        foreach (var p in parts) Engine.Set(gauge, p.name, p);
        Engine.Set(gauge, "text", label);
        Engine.Set(gauge, "weakHP", slider);
        parts[0].GetComponent<Weak_Attack_Count>().count = 3;
        Engine.Step();
        Assert.Equal($"Elbow_{side}:", label.text);
        // The slider value is 1 - count / 10: a count of 3 gives 0.7, 4 gives 0.6 and 0 gives 1.
        Near(0.7f, slider.value);

        parts[0].SetActive(false);
        parts[1].SetActive(true);
        parts[1].GetComponent<Weak_Attack_Count>().count = 4;
        Engine.Step();
        Assert.Equal($"Knee_{side}:", label.text);
        Near(0.6f, slider.value);

        parts[1].SetActive(false);
        parts[2].SetActive(true);
        Engine.Step();
        Assert.Equal($"Shoulder_{side}:", label.text);
        Near(1f, slider.value);

        parts[2].SetActive(false);
        parts[2].GetComponent<Weak_Attack_Count>().count = 5;
        Engine.Step();
        // With no part active the label is cleared and the slider keeps its last value. The count
        // of 5 on the inactive shoulder is not read.
        Assert.Equal("", label.text);
        Near(1f, slider.value);
    }

    [Fact]
    public void JoyConPointerFollowsWherePlayerForwardMeetsThePlane()
    {
        var player = Obj("Player");
        player.transform.position = new Vector3(0, 10, 0);
        player.transform.rotation = Quaternion.Euler(45, 90, 0);
        var plane = Obj("Plane");
        var sphere = Obj("Sphere").AddComponent<JoyConSphere>();
        sphere.Player = player;
        sphere.Plane = plane;
        var pointer = Obj("Pointer", typeof(RectTransform)).AddComponent<PointerImage>();
        pointer.SphereTransfrom = sphere.transform;
        Engine.Step();
        // Pitched 45 down and yawed to +x, the player at height 10 looks at the y = 0 plane 10
        // units ahead, where the sphere is placed.
        Near(new Vector3(10, 0, 0), sphere.transform.position);
        // The pointer maps the sphere's world x and z to (-15 x, 15 z): x = 10 gives -150, and
        // below, x = -4 and z = 20 give (60,300).
        Near(new Vector3(-150, 0, 0), pointer.transform.localPosition, 0.05f);

        player.transform.position = new Vector3(-4, 20, 0);
        player.transform.rotation = Quaternion.Euler(45, 0, 0);
        Engine.Step();
        // From height 20 facing +z, the forward ray meets the plane 20 ahead and keeps the
        // player's x of -4.
        Near(new Vector3(-4, 0, 20), sphere.transform.position);
        Near(new Vector3(60, 300, 0), pointer.transform.localPosition, 0.05f);
    }

    [Fact]
    public void CloudsArePlacedFromTheHeightMapAt150AndDriftBack()
    {
        var map = new Texture2D(10, 10);
        for (int x = 0; x < 10; x++)
            for (int y = 0; y < 10; y++)
                map.SetPixel(x, y, new Color(0, x >= 1 && x <= 4 ? 0.8f : 0.5f, 0.5f)); // x 10..50 only
        var cloud = Engine.Prefab(Obj("Cloud"));
        var gen = Obj("Clouds").AddComponent<CloudsGenerator>();
        gen.HeightMap = map;
        gen.Prefabs = new[] { cloud };
        Engine.Step();
        var clouds = Enumerable.Range(0, gen.transform.childCount).Select(i => gen.transform.GetChild(i)).ToList();
        // More than ten clouds are made, and their count is written to the log.
        Assert.True(clouds.Count > 10);
        Assert.Contains(clouds.Count.ToString(), Engine.Log);
        foreach (Transform c in clouds)
        {
            // Only the columns with green 0.8 produce clouds. All of them lie inside local x 10 to
            // 50, at world height 150 and scale (100,10,100).
            Assert.InRange(c.localPosition.x, 10f, 50f);
            Assert.Equal(150f, c.position.y);
            Assert.Equal(new Vector3(100, 10, 100), c.localScale);
        }
        Vector3 first = clouds[0].position;
        Engine.Run(1f);
        // Each cloud drifts 100 units a second toward -z.
        Near(first + new Vector3(0, 0, -100), clouds[0].position, 0.01f);
    }

    [Fact]
    public void FrameRateIsSetOnlyOnAMobilePlatform()
    {
        Obj("Fps").AddComponent<FPS60>();
        // Off mobile, the frame rate target keeps its default of -1. With isMobilePlatform set, a
        // new FPS60 sets 60 as soon as it is added, before any frame runs.
        Assert.Equal(-1, Application.targetFrameRate);
        Application.isMobilePlatform = true;
        Obj("Fps").AddComponent<FPS60>();
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void MeasuringLoggersLogVelocityDistanceAndTheCubesPlace()
    {
        Obj("Boss").transform.position = new Vector3(3, 4, 0);
        var player = Obj("Player");
        player.AddComponent<SpeedCheck>();
        player.AddComponent<Distance_Check>();
        var cube = Obj("Cube");
        cube.transform.localPosition = new Vector3(1, 2, 3);
        cube.transform.localScale = new Vector3(2, 2, 2);
        Engine.Set(Obj("Check").AddComponent<Check>(), "cube", cube);
        Engine.Step();
        // Distance_Check logs the squared distance to the boss, 3² + 4² = 25. Check logs the
        // cube's local position, sets its scale to 2 and hides it.
        Assert.Equal(new[] { "velocity = (0.00, 0.00, 0.00)", "25", "(1.00, 2.00, 3.00)" }, Engine.Log);
        Assert.False(cube.activeSelf);

        Engine.Log.Clear();
        player.transform.position = new Vector3(1, 0, 0);
        cube.transform.localScale = Vector3.one;
        Engine.Step();
        // Moving 1 unit in one frame of 1/60 s reads as 60 a second, and the squared distance
        // becomes 2² + 4² = 20. Check still acts on the hidden cube and sets its scale back to 2.
        Assert.Equal(new[] { "velocity = (60.00, 0.00, 0.00)", "20", "(1.00, 2.00, 3.00)" }, Engine.Log);
        Assert.Equal(new Vector3(2, 2, 2), cube.transform.localScale);

        Time.timeScale = 0; // a paused frame: no velocity
        Engine.Step();
        // With the game paused, SpeedCheck writes no velocity line. Only the entries after the
        // earlier frame's three are checked.
        Assert.DoesNotContain(Engine.Log.Skip(3), l => l.StartsWith("velocity"));
    }

    [Fact]
    public void DirectionCheckTurnsAndPlacesItsObjectAhead()
    {
        var mark = Obj("Mark");
        var check = Obj("Player").AddComponent<DirectionCheck>();
        check.transform.position = new Vector3(1, 2, 3);
        check.SetPos = 10;
        Engine.Set(check, "obj", mark);
        Engine.Run(1f);
        // The object turns 5 degrees a second. The mark therefore uses the heading after 59
        // frames, about 4.92 degrees.
        Near(5f, check.transform.eulerAngles.y, 0.01f);
        // placed SetPos along the forward of the frame before
        Near(new Vector3(1, 2, 3) + Quaternion.Euler(0, 5 * 59 / 60f, 0) * new Vector3(0, 0, 10), mark.transform.position);
    }

    [Fact]
    public void EventLoggersLogAttackAreaTouchesAndPressedButtons()
    {
        var beam = Obj("Beam", typeof(BoxCollider), typeof(Rigidbody), typeof(BeamCheck));
        beam.GetComponent<Rigidbody>().useGravity = false;
        beam.GetComponent<BoxCollider>().isTrigger = true;
        var wall = Obj("Wall", typeof(BoxCollider));
        var area = Obj("Area", typeof(BoxCollider));
        area.tag = "AttackArea";
        wall.transform.position = area.transform.position = new Vector3(9, 0, 0);
        beam.AddComponent<PStest>();
        // The first frame runs with the wall and the area 9 units away, so nothing overlaps the
        // beam yet.
        Engine.Step();
        wall.transform.position = Vector3.zero;
        Engine.Run(0.1f);
        // An untagged collider at the beam's spot logs nothing.
        Assert.Empty(Engine.Log);
        area.transform.position = Vector3.zero;
        Engine.Run(0.1f);
        // The AttackArea tag logs a single "a" over six frames of overlap.
        Assert.Equal(new[] { "a" }, Engine.Log);

        Engine.Log.Clear();
        Input.SetKey(KeyCode.JoystickButton5, true);
        Input.SetKey(KeyCode.JoystickButton19, true);
        Engine.Run(0.1f);
        // Buttons held for six frames log once each, in button order. Each line ends in the
        // button's number.
        Assert.Equal(2, Engine.Log.Count);
        Assert.EndsWith(": 5", Engine.Log[0]);
        Assert.EndsWith(": 19", Engine.Log[1]);
    }
}
