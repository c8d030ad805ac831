/*
 * Drives the boss fight's scripts through the stub engine and checks what they leave behind: hit
 * counts and tints on weak points, joint sliders, boss HP, stage progress with stuns, attack
 * choice by the player's place, the beam, turning, and key-driven animator flags. Build assembles
 * one shared scene and wires private fields by name through Engine.Set. Shoot drops bullets onto a
 * target so that the physics stub's trigger pass reports a hit. Until counts each Engine.Step as
 * 1/60 s, and most timings are compared with it to within 0.05 s.
 */
using System;
using System.Linq;
using Cinemachine;
using CriWare.Assets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : SceneTest
{
    /// <summary>
    /// Stage and Attack are dynamic so that one test body can read and set fields on whichever
    /// stage or attack script type was chosen.
    /// </summary>
    sealed class BossScene
    {
        public GameObject Boss, Chest, Player, Hand, Stone, Eye, Beam, L, R;
        public GameObject[] Points, Hitboxes;
        public Animator Anim;
        public Slider Hp;
        public ParticleSystem Fx;
        public dynamic Stage, Attack;
    }

    /// <summary>
    /// Point i is wired to the field of the same name and placed at x = 10 * i, so Points[0] is
    /// Elbow_L and Points[4] and Points[5] are the shoulders.
    /// </summary>
    static readonly string[] PointNames = { "Elbow_L", "Elbow_R", "Knee_L", "Knee_R", "Shoulder_L", "Shoulder_R" };

    /// <summary>The boss as the scripts look it up; the elbows are out, knees and shoulders hidden.</summary>
    static BossScene Build(Type stage = null, Type attacker = null)
    {
        stage ??= typeof(Weak);
        attacker ??= typeof(Boss_Attack);
        var s = new BossScene { Player = Obj("Player") };
        s.Player.transform.position = new Vector3(0, 50, 300);
        // These are unit trigger boxes 10 apart at y 100 (x 0 to 50), so a bullet dropped on one
        // point overlaps that point only.
        s.Points = PointNames.Select((n, i) =>
        {
            var p = Obj(n, typeof(MeshRenderer), typeof(BoxCollider), typeof(Weak_Attack_Count));
            p.tag = "weak";
            p.GetComponent<BoxCollider>().isTrigger = true;
            p.transform.position = new Vector3(10 * i, 100, 0);
            p.SetActive(i < 2);
            return p;
        }).ToArray();
        s.Hitboxes = new[] { -20, -30 }.Select(x =>
        {
            var h = Obj("Hitbox", typeof(BossHit));
            h.tag = "Enemy";
            h.transform.position = new Vector3(x, 100, 0);
            return h;
        }).ToArray();
        s.Hp = Obj("BossHP", typeof(Slider)).GetComponent<Slider>();

        s.Boss = Obj("Boss");
        s.Chest = Obj("Chest", typeof(Animator));
        s.Chest.transform.parent = s.Boss.transform;
        // The chest ends at world (0, 50, 0), and distances to the player in the attack tests are
        // measured from here.
        s.Chest.transform.position = new Vector3(0, 50, 0);
        s.Anim = s.Chest.GetComponent<Animator>();
        s.Anim.Play("Boss_Idle");
        s.Hand = Obj("Left_Hand");
        s.Hand.transform.parent = s.Chest.transform;
        s.Hand.transform.position = new Vector3(20, 40, 10);
        s.Fx = Obj("Explosion", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        s.Stone = Obj("Stone");
        // The stone is an inactive original with Throw2 disabled; the attack test expects an
        // active "Stone(Clone)" with Throw2 enabled, while this object stays off.
        s.Stone.transform.position = s.Hand.transform.position;
        Engine.Set(s.Stone.AddComponent<Throw2>(), "target", s.Player).enabled = false;
        s.Stone.SetActive(false);
        s.Eye = Obj("Eye");
        s.Eye.transform.parent = s.Chest.transform;
        s.Eye.transform.position = new Vector3(0, 60, 0);
        s.Beam = Obj("Beam");
        s.Beam.transform.parent = s.Eye.transform;
        s.Beam.SetActive(false);
        s.L = Obj("L_Beam");
        s.R = Obj("R_Beam");
        // L_Beam and R_Beam sit at local x -1 and 1 with scale 0.2 x 0.2 x 1; the beam test
        // expects that scale untouched when the beam first turns on.
        foreach (var (b, x) in new[] { (s.L, -1), (s.R, 1) })
        {
            b.transform.parent = s.Beam.transform;
            b.transform.localPosition = new Vector3(x, 0, 0);
            b.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        }
        var beam = s.Beam.AddComponent<Boss_Beam>();
        foreach (var (f, v) in new[] { ("L_Beam", s.L), ("R_Beam", s.R), ("Player", s.Player), ("Eye", s.Eye) }) Engine.Set(beam, f, v);
        beam.StrechSpeed = 0.5f;

        var hp = s.Boss.AddComponent<BossHp>();
        Engine.Set(hp, "BossHP", s.Hp);
        s.Stage = s.Boss.AddComponent(stage);
        var look = s.Boss.AddComponent<Boss_Look>();
        for (int i = 0; i < 6; i++)
        {
            Engine.Set(hp, PointNames[i], s.Points[i]);
            Engine.Set(s.Stage, PointNames[i], s.Points[i]);
        }
        if (stage == typeof(Weak_sound)) Engine.Set(s.Stage, "Chest", s.Chest);
        Engine.Set(look, "target", s.Player);
        Engine.Set(look, "chest", s.Chest);
        Engine.Set(look, "beam", s.Beam);
        look.Stop_Look_Distance = 20;
        look.LookDuration = 2;

        s.Attack = s.Chest.AddComponent(attacker);
        bool sound = attacker == typeof(Boss_Attack_sound);
        if (!sound) Engine.Set(s.Attack, "beam", s.Beam);
        // Both hand fields get the same object, so the particle position can be checked against
        // s.Hand whichever hand the attack uses.
        foreach (var (f, v) in new[] { ("Left_Hand", s.Hand), ("Right_Hand", s.Hand), ("Stone", s.Stone) }) Engine.Set(s.Attack, f, v);
        s.Attack.particle = s.Fx;
        // The same ranges for both: Boss_Attack squares (slam and throw x 10) what the sound one takes squared
        s.Attack.Slam_Distance = sound ? 4000f : 20f;
        // Worked values: 20 * 20 * 10 = 4000, 100 * 100 = 10000 and 200 * 200 * 10 = 400000, which
        // are the numbers given to the sound variant.
        Engine.Set(s.Attack, sound ? "Punch_Distance" : "CloseAttack_Distance", sound ? 10000f : 100f);
        s.Attack.Max_Throw_Distance = sound ? 400000f : 200f;
        s.Attack.Punch_Height = 30f;
        return s;
    }

    /// <summary>Bullets put on the target one after another, two frames each (at least one physics step); a volley puts all n in at once.</summary>
    static GameObject Shoot(GameObject at, int n = 1, bool volley = false)
    {
        // Returns the last bullet made; the tests expect it to compare equal to null afterwards,
        // meaning a hit destroyed it.
        GameObject b = null;
        for (int i = 0; i < n; i++)
        {
            b = Obj("Bullet", typeof(BoxCollider), typeof(Rigidbody));
            b.tag = "Bullet";
            b.GetComponent<Rigidbody>().useGravity = false;
            b.transform.position = at.transform.position;
            if (!volley || i == n - 1) Engine.Run(1 / 30f);
        }
        return b;
    }

    /// <summary>Steps frames until done; the seconds it took (infinity if never).</summary>
    static float Until(Func<bool> done, float max = 30f)
    {
        // The check runs only after each step, so a condition already true reports 1/60 s, not 0;
        // one met at frame 87 returns 1.45.
        for (int i = 1; i <= max * 60; i++)
        {
            Engine.Step();
            if (done()) return i / 60f;
        }
        return float.PositiveInfinity;
    }

    static float Yaw(Transform t) => t.eulerAngles.y;

    [Theory]
    [InlineData(typeof(Weak_Attack_Count))]
    [InlineData(typeof(Weak_Attack_Count_sound))]
    public void WeakPointCountsBulletsTintsAndPlaysTheHitCue(Type type)
    {
        var points = new[] { 0, 10 }.Select(x =>
        {
            var p = Obj("Weak", typeof(MeshRenderer), typeof(BoxCollider), type);
            p.GetComponent<BoxCollider>().isTrigger = true;
            p.transform.position = new Vector3(x, 0, 0);
            return p;
        }).ToArray();
        // Only the first point gets a hit cue (acb "Boss", cue 3), so only its hits should log a
        // CRI start.
        Engine.Set(points[0].GetComponent<MonoBehaviour>(), "hitCueReference", new CriAtomCueReference(new CriAtomAcbAsset("Boss"), 3));
        // This step wakes the scripts first, because the physics stub sends OnTriggerEnter only to
        // awoken behaviours.
        Engine.Step();

        var bullet = Shoot(points[0], 2);
        Assert.True(bullet == null);
        Assert.Equal(2, Get<int>(points[0].GetComponent<MonoBehaviour>(), "count"));
        // Each hit is expected to lower green by 0.09: 0.81 after one hit, 0.72 after two.
        Near(0.72f, points[0].GetComponent<MeshRenderer>().material.GetColor("_Color").g, 0.001f);
        Assert.Equal(2, Engine.Log.Count(l => l.StartsWith("CRI start: Boss cue 3")));

        Engine.Log.Clear();
        Shoot(points[1]);
        Assert.Equal(1, Get<int>(points[1].GetComponent<MonoBehaviour>(), "count"));
        Near(0.81f, points[1].GetComponent<MeshRenderer>().material.GetColor("_Color").g, 0.001f);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("CRI"));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(typeof(Weak_Point_L), "Break_L")]
    [InlineData(typeof(Weak_Point_R), "Break_R")]
    public void WeakJointSliderEmptiesThenItBreaks(Type type, string flag)
    {
        var anim = Obj("Chest", typeof(Animator)).GetComponent<Animator>();
        var slider = Obj("Slider", typeof(Slider)).GetComponent<Slider>();
        var point = Obj("Joint", typeof(BoxCollider), typeof(CinemachineImpulseSource));
        point.GetComponent<BoxCollider>().isTrigger = true;
        var shake = point.GetComponent<CinemachineImpulseSource>();
        var script = point.AddComponent(type);
        Engine.Set(script, "anim", anim);
        Engine.Set(script, "slider", slider);
        // Setting 0.3 before the first step checks that the script refills the slider to 1 when it
        // starts.
        slider.value = 0.3f;
        Engine.Step();
        Assert.Equal(1f, slider.value);

        Assert.True(Shoot(point, 3) == null);
        // Each bullet takes 0.1, so 1 - 3 * 0.1 = 0.7; later, 3 + 6 = 9 hits leave 0.1 for the
        // volley.
        Near(0.7f, slider.value, 0.001f);
        Assert.Equal(0, shake.ImpulsesSent);
        Assert.False(anim.GetBool(flag));

        Shoot(point, 6);
        Shoot(point, 2, true); // 1 HP left, two bullets at once: -1
        Engine.Run(0.5f);
        Assert.Equal(0f, slider.value);
        Assert.Equal(1, shake.ImpulsesSent);
        Assert.True(anim.GetBool(flag));
        // Weak_Point_L is expected to destroy its object, while Weak_Point_R only deactivates it.
        if (type == typeof(Weak_Point_L)) Assert.True(point == null);
        else Assert.False(point == null || point.activeSelf);
    }

    [Theory]
    [InlineData(typeof(Weak))]
    [InlineData(typeof(Weak_sound))]
    public void BrokenPairsStunTheBossAndBringTheNextPoints(Type stage)
    {
        var s = Build(stage);
        s.Attack.enabled = false; // no attacks: Weak only sets its fields
        Boss_Attack attack = s.Attack;
        var look = s.Boss.GetComponent<Boss_Look>();
        Engine.Step();

        // Points[0] is Elbow_L, so breaking it should play the Elbow_L state and set its count
        // back to 0.
        Shoot(s.Points[0], 9);
        Shoot(s.Points[0], 2, true); // 9 -> 11 in one step
        Assert.False(s.Points[0].activeSelf);
        Assert.True(s.Anim.GetCurrentAnimatorStateInfo(0).IsName("Elbow_L"));
        Assert.Equal(0, s.Points[0].GetComponent<Weak_Attack_Count>().count);
        Assert.False(attack.isAttack);
        // Attacks stay off while the break animation plays and should return once Boss_Idle comes
        // back, about 1.45 s later.
        Near(1.45f, Until(() => s.Anim.GetCurrentAnimatorStateInfo(0).IsName("Boss_Idle")), 0.05f);
        Assert.True(attack.isAttack);
        Assert.False(s.Stage.step1);

        Shoot(s.Points[1], 10);
        Assert.True(s.Anim.GetCurrentAnimatorStateInfo(0).IsName("Elbow_R"));
        Near(2.5f, Until(() => s.Stage.step1), 0.05f); // waits for Boss_Idle
        // is_Stun is expected about 2 s after step1, with looking and attacks switched off.
        Near(2f, Until(() => s.Anim.GetBool("is_Stun")), 0.05f);
        Assert.False(look.enabled);
        Assert.False(attack.isAttack);
        // Still stunned at 7.9 s and released by 8.1 s, which brackets a stun of about 8 s;
        // attacks resume within a further 2.1 s.
        Engine.Run(7.9f);
        Assert.True(s.Anim.GetBool("is_Stun"));
        Engine.Run(0.2f);
        Assert.True(look.enabled && !s.Anim.GetBool("is_Stun"));
        Engine.Run(2.1f);
        Assert.True(look.enabled && attack.isAttack && !s.Anim.GetBool("is_Stun"));
        Assert.False(s.Points[2].activeSelf || s.Points[3].activeSelf);
        Near(1.8f, Until(() => s.Points[2].activeSelf && s.Points[3].activeSelf), 0.05f);
        if (stage == typeof(Weak)) Assert.True(s.Stage.WeakSet);

        Assert.False(s.Stage.step2);
        // The knees are broken 1.5 s apart; step2 should follow about 1.3 s after the second, and
        // the shoulders about 14 s after that.
        Shoot(s.Points[2], 10);
        Engine.Run(1.5f);
        Shoot(s.Points[3], 10);
        Assert.False(s.Points[2].activeSelf || s.Points[3].activeSelf);
        Near(1.3f, Until(() => s.Stage.step2), 0.05f);
        Near(14f, Until(() => s.Points[4].activeSelf && s.Points[5].activeSelf), 0.05f);
        Shoot(s.Points[4], 10);
        Engine.Run(1f);
        Assert.False(s.Points[4].activeSelf); // broken points stay hidden
    }

    [Fact]
    public void BossHpTakesHitsAndBrokenPointsAndClearsBelowZero()
    {
        var s = Build();
        BossHp hp = s.Boss.GetComponent<BossHp>();
        // With maxHP 530: four hitbox bullets at 5 each give 510, breaking Elbow_L costs 500 more
        // and leaves 10, two bullets reach 0, and one more gives -5.
        hp.maxHP = 530;
        Engine.Step();

        Assert.True(Shoot(s.Hitboxes[0], 3) == null);
        Shoot(s.Hitboxes[1]);
        Assert.Equal(510, hp.currentHP);
        Near(510f / 530f, s.Hp.value, 0.0001f);

        Shoot(s.Points[0], 9);
        Shoot(s.Points[0], 2, true); // Weak sets the count back to 0 after BossHp saw the 11
        Assert.Equal(0, s.Points[0].GetComponent<Weak_Attack_Count>().count);
        Assert.Equal(10, hp.currentHP);

        Shoot(s.Hitboxes[1], 2);
        Assert.Equal(0, hp.currentHP);
        Assert.True(hp.isClear);
        Shoot(s.Hitboxes[0]);
        Assert.Equal(-5, hp.currentHP);
        // The slider shows 0 at -5 HP because Slider clamps to its minValue of 0.
        Assert.Equal(0f, s.Hp.value);
        Assert.True(hp.isClear);
    }

    [Theory]
    [InlineData(typeof(Boss_Attack))]
    [InlineData(typeof(Boss_Attack_sound))]
    public void BossAttacksByThePlayersPlaceAndSpeedsUpWithTheStages(Type attacker)
    {
        var s = Build(attacker: attacker);
        var a = s.Attack;
        // The player at (0, 10, 30) is 50 from the chest at (0, 50, 0); squared that is 2500,
        // below the squared slam range of 4000.
        s.Player.transform.position = new Vector3(0, 10, 30); // near and low
        Near(5f, Until(() => s.Anim.GetBool("is_Slam")), 0.05f);
        Assert.False(a.isAttack);
        // Slam timeline at speed 1: the particle plays at the hand about 3 s in, and the flag
        // clears 1.5 s later, 4.5 s in all.
        Near(3f, Until(() => s.Fx.isPlaying), 0.05f);
        Near(s.Hand.transform.position, s.Fx.transform.position);
        Near(1.5f, Until(() => !s.Anim.GetBool("is_Slam")), 0.05f);
        Assert.True(a.isAttack);

        // At (0, 60, 30) the squared distance is 100 + 900 = 1000; both punch and sweep are
        // expected to come up within 20 tries.
        s.Player.transform.position = new Vector3(0, 60, 30); // near and above Punch_Height
        var seen = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 20 && seen.Count < 2; i++)
        {
            Near(5f, Until(() => s.Anim.GetBool("is_Punch") || s.Anim.GetBool("is_Sweep")), 0.05f);
            string flag = s.Anim.GetBool("is_Punch") ? "is_Punch" : "is_Sweep";
            Assert.False(s.Anim.GetBool("is_Slam") || s.Anim.GetBool("is_Throw") || a.isAttack);
            Near(flag == "is_Punch" ? 3f : 3.5f, Until(() => !s.Anim.GetBool(flag)), 0.05f);
            Assert.True(a.isAttack);
            seen.Add(flag);
        }
        Assert.Equal(2, seen.Count);

        s.Player.transform.position = new Vector3(0, 50, 300); // far: throw (or beam)
        while (true)
        {
            // The loop retries after each beam until is_Throw comes up.
            Near(5f, Until(() => s.Anim.GetBool("is_Throw") || s.Anim.GetBool("is_Beam")), 0.05f);
            if (s.Anim.GetBool("is_Throw")) break;
            Until(() => a.isAttack);
        }
        Near(3.5f, Until(() => GameObject.Find("Stone(Clone)") != null), 0.05f);
        var copy = GameObject.Find("Stone(Clone)");
        Assert.True(copy.GetComponent<Throw2>().enabled);
        Assert.False(s.Stone.activeSelf);
        Near(6f, Until(() => !s.Anim.GetBool("is_Throw")), 0.05f);
        Assert.True(a.isAttack);
        s.Player.transform.position = new Vector3(0, 50, 1000); // out of every range: the timer waits
        // 1000 squared is 1,000,000, above 400000, so no new attack starts while the thrown copy
        // is expected to vanish about 4 s later.
        Near(4f, Until(() => copy == null), 0.05f);

        s.Stage.step1 = true;
        Engine.Step();
        // The stage flags are read on the next step: step1 should give an attack interval of 4.1
        // and animator speed 1.2, and step2 3.5 and 1.4, read from the Animator's private floats.
        Near(4.1f, a.AttackTime, 0.001f);
        Near(1.2f, Get<System.Collections.Generic.Dictionary<string, float>>(s.Anim, "floats")["AttackSpeed"], 0.001f);
        s.Stage.step2 = true;
        Engine.Step();
        Near(3.5f, a.AttackTime, 0.001f);
        Near(1.4f, Get<System.Collections.Generic.Dictionary<string, float>>(s.Anim, "floats")["AttackSpeed"], 0.001f);
        s.Player.transform.position = new Vector3(0, 10, 30);
        Near(3.5f, Until(() => s.Anim.GetBool("is_Slam")), 0.05f);
        // The 4.5 s slam now runs at speed 1.4, so its flag clears after 4.5 / 1.4, about 3.21 s.
        Near(4.5f / 1.4f, Until(() => !s.Anim.GetBool("is_Slam")), 0.05f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NoAttackAboveThePunchBandOrBeyondThrowRange()
    {
        var s = Build();
        Boss_Attack a = s.Attack;
        s.Player.transform.position = new Vector3(0, 135, 0); // 85 from the chest, above Punch_Height + 100
        Engine.Run(6f);
        s.Player.transform.position = new Vector3(0, 50, 700); // past sqrt(200 * 200 * 10)
        Engine.Run(6f);
        Assert.True(a.isAttack);
        // A lapseTime still at 0 after 12 s shows that the attack timer is expected to stay idle
        // while the player is outside every band.
        Assert.Equal(0f, a.lapseTime);
    }

    [Fact]
    public void BeamAttackSwitchesTheBeamOnLengthensItAndSwitchesItOff()
    {
        var s = Build();
        Boss_Attack a = s.Attack;
        var beam = s.Beam.GetComponent<Boss_Beam>();
        while (true)
        {
            Near(5f, Until(() => s.Anim.GetBool("is_Throw") || s.Anim.GetBool("is_Beam")), 0.05f);
            if (s.Anim.GetBool("is_Beam")) break;
            Until(() => a.isAttack);
        }
        Assert.True(s.Beam.activeSelf && beam.beam);
        Near(new Vector3(0.2f, 0.2f, 1), s.L.transform.localScale, 0.001f);
        Near((s.Player.transform.position - s.Eye.transform.position).normalized, s.Eye.transform.forward, 0.001f);

        float yaw = Yaw(s.Boss.transform);
        s.Player.transform.position = new Vector3(300, 50, 0);
        Engine.Run(0.5f);
        // 0.5 s is 30 frames, and 30 * StrechSpeed 0.5 = 15 added to z gives 16; the local z
        // position moves by half of that, 7.5.
        Near(1f + 30 * 0.5f, s.L.transform.localScale.z, 0.001f);
        Near(1f + 30 * 0.5f, s.R.transform.localScale.z, 0.001f);
        Near(new Vector3(-1, 0, 30 * 0.25f), s.L.transform.localPosition, 0.001f);
        Near(yaw, Yaw(s.Boss.transform), 0.001f); // Boss_Look holds still while the beam is on

        // The beam should switch itself off about 3.6 s on, clearing is_Beam and letting attacks
        // resume.
        Near(3.6f, Until(() => !s.Beam.activeSelf), 0.05f);
        Assert.False(s.Anim.GetBool("is_Beam") || beam.beam);
        Assert.True(a.isAttack);
    }

    [Fact]
    public void BossTurnsToThePlayerOnTheGroundUnlessStunnedOrNear()
    {
        var s = Build();
        s.Attack.enabled = false;
        // The boss is off the origin and raised, so an expected forward of (0, 0, 1) toward the
        // player at (0, 50, 300) shows that the turn ignores height.
        s.Boss.transform.position = new Vector3(0, 20, 100); // off the origin and above the ground
        Engine.Step();
        Near(new Vector3(0, 0, 1), s.Boss.transform.forward, 0.001f);
        s.Player.transform.position = new Vector3(300, 80, 100);
        Engine.Step();
        // (300, 80, 100) lies straight along +x from the boss at the same z, so the boss should
        // face (1, 0, 0) after one step.
        Near(new Vector3(1, 0, 0), s.Boss.transform.forward, 0.001f);

        s.Anim.SetBool("is_Stun", true);
        s.Player.transform.position = new Vector3(0, 50, -200);
        Engine.Run(0.5f);
        // While stunned the yaw holds at 90; once released it turns to 180 over about 2 s
        // (LookDuration 2), passing about 135 after 1 s.
        Near(90f, Yaw(s.Boss.transform), 0.01f);
        s.Anim.SetBool("is_Stun", false);
        Engine.Run(1f);
        Near(135f, Yaw(s.Boss.transform), 1f);
        Engine.Run(1.1f);
        Near(180f, Yaw(s.Boss.transform), 0.01f);

        // A horizontal distance of 15 is below Stop_Look_Distance 20, so the yaw should stay at
        // 180.
        s.Player.transform.position = new Vector3(15, 50, 100); // nearer than 20 on the ground
        Engine.Run(0.5f);
        Near(180f, Yaw(s.Boss.transform), 0.01f);
    }

    [Fact]
    public void AttackKeysSetAndClearTheChestFlags()
    {
        var anim = Obj("Chest", typeof(Animator), typeof(Attack_Check)).GetComponent<Animator>();
        Engine.Step();
        foreach (var k in new[] { KeyCode.F, KeyCode.G, KeyCode.H, KeyCode.J }) Input.SetKey(k, true);
        Engine.Step();
        var flags = new[] { "is_Slam", "is_Sweep", "is_Punch", "is_Throw" };
        Assert.All(flags, f => Assert.True(anim.GetBool(f)));
        // Clearing times from the key press: is_Throw between 2.7 and 2.8 s, is_Punch and is_Sweep
        // by 3.05 s, and is_Slam by 4.55 s.
        Engine.Run(2.7f);
        Assert.All(flags, f => Assert.True(anim.GetBool(f)));
        Engine.Run(0.1f);
        Assert.False(anim.GetBool("is_Throw"));
        Assert.True(anim.GetBool("is_Punch"));
        Engine.Run(0.25f);
        Assert.False(anim.GetBool("is_Punch") || anim.GetBool("is_Sweep"));
        Assert.True(anim.GetBool("is_Slam"));
        Engine.Run(1.5f);
        Assert.False(anim.GetBool("is_Slam"));
    }
}
