using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhysicsTests : SceneTest
{
    static GameObject Thing(string name, string tag, Vector3 at, params Type[] parts)
    {
        var g = Obj(name, parts);
        g.tag = tag;
        g.transform.position = at;
        if (g.GetComponent<Rigidbody>() is Rigidbody rb) rb.useGravity = false;
        return g;
    }

    static GameObject Trigger(string name, string tag, Vector3 at, float size)
    {
        var g = Thing(name, tag, at, typeof(BoxCollider));
        g.GetComponent<BoxCollider>().isTrigger = true;
        g.transform.localScale = Vector3.one * size;
        return g;
    }

    static GameObject[] Bullets() => GameObject.FindGameObjectsWithTag("Bullet");

    /// <summary>Boss (Weak), Chest (Animator; Boss_Attack only read), six weak points, elbows shown.</summary>
    static (Weak, GameObject[]) BossScene()
    {
        Obj("Chest", typeof(Animator), typeof(Boss_Attack)).GetComponent<Boss_Attack>().enabled = false;
        var weak = Thing("Boss", "Untagged", new Vector3(0, 0, 40)).AddComponent<Weak>();
        string[] names = { "Elbow_L", "Elbow_R", "Knee_L", "Knee_R", "Shoulder_L", "Shoulder_R" };
        var points = names.Select((n, i) =>
        {
            var p = Trigger(n, "weak", new Vector3(i * 10 - 20, 0, 30), 4);
            p.AddComponent<MeshRenderer>();
            p.AddComponent<Weak_Attack_Count>();
            p.SetActive(i < 2);
            Engine.Set(weak, n, p);
            return p;
        }).ToArray();
        return (weak, points);
    }

    [Fact]
    public void GamepadShotFiresEveryTenthSecondAlongTheNoseForTwoSeconds()
    {
        var ship = Obj("Fighter");
        ship.transform.rotation = Quaternion.Euler(0, 90, 0);
        var muzzle = Obj("Muzzle");
        muzzle.transform.parent = ship.transform;
        muzzle.transform.localPosition = new Vector3(0, 0, 2);
        var shot = ship.AddComponent<Control_PlayerShot>();
        Engine.Set(shot, "firingPoint", muzzle);
        Engine.Set(shot, "bullet", Engine.Prefab(Thing("Shot", "Bullet", Vector3.zero, typeof(Rigidbody))));

        var fired = new List<float>();
        Input.SetKey(KeyCode.JoystickButton7, true);
        for (int f = 0; f < 60; f++)
        {
            Engine.Step();
            if (Bullets().Length > fired.Count) fired.Add(Time.time);
        }
        Input.SetKey(KeyCode.JoystickButton7, false);
        var shots = Bullets();
        Assert.Equal(9, shots.Length); // 0.1 s is 6 or 7 frames
        for (int i = 0; i < 9; i++)
        {
            if (i > 0) Assert.InRange(fired[i] - fired[i - 1], 0.0999f, 0.117f);
            Assert.Equal("Shot", shots[i].name);
            Near(new Vector3(30, 0, 0), shots[i].GetComponent<Rigidbody>().velocity);
            Near(new Vector3(2 + 30 * (Time.time - fired[i]), 0, 0), shots[i].transform.position, 0.61f);
        }

        Engine.Run(1.15f);
        Assert.Equal(8, Bullets().Length);
        Engine.Run(1f);
        Assert.Empty(Bullets());
    }

    [Fact]
    public void MouseShotFiresRapidlyAndAHalfChargeShotIsBiggerAndFaster()
    {
        var gun = Obj("Fighter").AddComponent<FireBullet>();
        Engine.Set(gun, "firingPoint", gun.gameObject);
        Engine.Set(gun, "bullet", Engine.Prefab(Thing("Shot", "Bullet", Vector3.zero, typeof(Rigidbody))));

        Input.SetMouseButton(0, true);
        Engine.Run(0.5f);
        Input.SetMouseButton(0, false);
        Assert.Equal(4, Bullets().Length);

        Engine.Run(2f);
        Input.SetMouseButton(1, true);
        Engine.Run(1.5f);
        Assert.Empty(Bullets());
        Input.SetMouseButton(1, false);
        Engine.Step();
        var charge = Assert.Single(Bullets());
        Near(2.5f, charge.transform.localScale.x, 0.05f);
        Near(new Vector3(0, 0, 60), charge.GetComponent<Rigidbody>().velocity, 0.5f);
    }

    [Fact]
    public void ChargeStopsGrowingAtThreeSeconds()
    {
        var gun = Obj("Fighter").AddComponent<FireBullet>();
        Engine.Set(gun, "firingPoint", gun.gameObject);
        Engine.Set(gun, "bullet", Engine.Prefab(Thing("Shot", "Bullet", Vector3.zero, typeof(Rigidbody))));
        Engine.Step();
        Input.SetMouseButton(1, true);
        Engine.Run(5f);
        Input.SetMouseButton(1, false);
        Engine.Step();
        var charge = Assert.Single(Bullets());
        Near(4f, charge.transform.localScale.x, 0.05f);
        Near(90f, charge.GetComponent<Rigidbody>().velocity.magnitude, 1f);
    }

    [Fact]
    public void MissileSpeedsUpToTwoHundredSwitchesCamerasAndHasACooldown()
    {
        var ship = Obj("Fighter");
        var launcher = ship.AddComponent<Control_PlayerMissile>();
        launcher.missilePrefab = Engine.Prefab(Thing("Missile", "Missile", Vector3.zero));
        launcher.missileSpawnPoint = ship.transform;
        ship.transform.rotation = Quaternion.Euler(0, -90, 0);
        launcher.mainCamera = Obj("Main", typeof(Camera)).GetComponent<Camera>();
        launcher.missileCamera = Obj("MissileCam", typeof(Camera)).GetComponent<Camera>();
        launcher.missileCamera.enabled = false;

        Press(KeyCode.Space);
        var missile = Assert.Single(GameObject.FindGameObjectsWithTag("Missile")).GetComponent<Rigidbody>();
        Assert.True(launcher.missileCamera.enabled && !launcher.mainCamera.enabled);
        Press(KeyCode.Space);
        Assert.Single(GameObject.FindGameObjectsWithTag("Missile"));

        Engine.Run(1f);
        Near(new Vector3(-1, 0, 0), missile.velocity.normalized, 0.001f);
        Near(110f, missile.velocity.magnitude, 3f);
        Engine.Run(1f);
        Assert.True(launcher.mainCamera.enabled && !launcher.missileCamera.enabled);
        Engine.Run(1f);
        Near(200f, missile.velocity.magnitude, 0.01f);
        Press(KeyCode.Space);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Missile").Length);
        Engine.Run(2f);
        Assert.True(missile == null);
        Assert.Empty(Engine.Errors);
    }

    static GameObject Enemy(Vector3 at)
    {
        var e = Thing("Enemy", "Enemy", at, typeof(BoxCollider));
        var mark = Thing("Marker", "mark", at);
        mark.transform.parent = e.transform;
        mark.SetActive(false);
        return e;
    }

    [Fact]
    public void HomingLocksTheEnemyInTheRayShowsItsMarkerFiresAndUnlocks()
    {
        var enemy = Enemy(new Vector3(0, 0, 20));
        var homing = Obj("Player").AddComponent<Homing>();
        homing.AimPoint = homing.gameObject;
        homing.HomingRange = 50;
        Engine.Set(homing, "Shotpos", homing.gameObject);
        Engine.Set(homing, "Bullet", Engine.Prefab(Thing("Shot", "Bullet", Vector3.zero)));
        Engine.Set(homing, "iterationCount", 3);

        Press(KeyCode.H);
        Assert.Equal("Lock", enemy.tag);
        Assert.True(enemy.transform.GetChild(0).gameObject.activeSelf);
        Assert.Empty(Bullets());
        Engine.Run(0.3f);
        Assert.Equal(3, Bullets().Length);

        Press(KeyCode.R);
        Assert.Equal("Enemy", enemy.tag);
        Assert.False(enemy.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void HomingEnemySendsABulletToEachLockAndLocksNothingOutOfRange()
    {
        var near = Enemy(new Vector3(0, 0, 20));
        var side = Enemy(new Vector3(15, 0, 20));
        var far = Enemy(new Vector3(-40, 0, 196));
        var aim = Obj("Aim");
        var homing = Obj("Player").AddComponent<Homing_Enemy>();
        homing.AimPoint = aim;
        homing.HomingRange = 15;
        Engine.Set(homing, "bullet", Engine.Prefab(Thing("Shot", "Bullet", Vector3.zero)));

        Press(KeyCode.H);
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Assert.Equal("Enemy", near.tag);
        Assert.Empty(Bullets());

        homing.HomingRange = 50;
        Press(KeyCode.H);
        aim.transform.LookAt(side.transform.position);
        Press(KeyCode.H);
        Assert.Equal("Lock", side.tag);
        homing.HomingRange = 250;
        aim.transform.LookAt(far.transform.position);
        Press(KeyCode.H);
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        var shots = Bullets();
        Assert.Equal(new[] { near.transform, side.transform, far.transform }, shots.Select(s => s.GetComponent<Bullet>().Target));
        Engine.Run(7f);
        Assert.All(shots, s => Near(s.GetComponent<Bullet>().Target.position, s.transform.position, 1f));
        // a lock destroyed since gets no bullet; the others still do
        GameObject.Destroy(far);
        Engine.Step();
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Assert.Equal(new[] { near.transform, side.transform }, Bullets().Skip(3).Select(s => s.GetComponent<Bullet>().Target));

        Press(KeyCode.R);
        Assert.Equal("Enemy", near.tag);
        Assert.Equal("Enemy", side.tag);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StonesFlyToThePlayerAndThrow2VanishesOnlyOnThePlayer()
    {
        var player = Thing("Player", "Player", new Vector3(6, 5, -8), typeof(BoxCollider));
        var stone = Thing("Stone", "Untagged", new Vector3(0, 10, 0)).AddComponent<Throw>();
        Engine.Set(stone, "target", player);
        var bill = Trigger("bill", "Untagged", new Vector3(-20, 15, -8), 1).AddComponent<Throw2>();
        Engine.Set(bill, "target", player);
        Thing("Rock", "Untagged", new Vector3(-7, 10, -8), typeof(BoxCollider));

        float closest = float.MaxValue;
        for (int i = 0; i < 120; i++)
        {
            Engine.Step();
            closest = Math.Min(closest, (stone.transform.position - player.transform.position).magnitude);
        }
        Near(0f, closest, 0.3f);
        Assert.True(bill != null && bill.transform.position.x > -6);
        Near(new Vector3(26, -10, 0).normalized, (bill.transform.position - new Vector3(-20, 15, -8)).normalized, 0.001f);
        Engine.Run(2f);
        Assert.True(bill == null);
    }

    [Fact]
    public void BossHitboxAddsFivePerBulletAndDestroysOnlyBullets()
    {
        var box = Trigger("Hitbox", "Untagged", Vector3.zero, 2).AddComponent<BossHit>();
        var bullet = Thing("Shot", "Bullet", new Vector3(0, 0, -3), typeof(Rigidbody), typeof(BoxCollider));
        var other = Thing("Shot", "Untagged", new Vector3(0, 0, 3), typeof(Rigidbody), typeof(BoxCollider));
        bullet.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        other.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -10);
        Engine.Run(0.3f);
        Assert.Equal(5, box.hit);
        Assert.True(bullet == null && other != null);
    }

    static Control_PlayerHit HitPlayer(bool weakPoints = true)
    {
        var (weak, points) = BossScene();
        if (!weakPoints) foreach (var p in points) p.SetActive(false); // all broken and gone
        var boss = weak.gameObject;
        var player = Thing("Player", "Player", Vector3.zero, typeof(Rigidbody), typeof(Control_PlayerMove), typeof(Control_PlayerHit));
        player.GetComponent<Control_PlayerMove>().forwardSpeed = 0;
        Obj("Body", typeof(CapsuleCollider)).transform.parent = player.transform;
        var hp = Obj("HP", typeof(Slider)).GetComponent<Slider>();
        hp.maxValue = 100;
        var hit = player.GetComponent<Control_PlayerHit>();
        Engine.Set(hit, "Player", player);
        Engine.Set(hit, "Boss", boss);
        Engine.Set(hit, "HP", hp);
        Engine.Step();
        return hit;
    }

    [Fact]
    public void AttackAreaTakesTenHpKnocksBackAndResetsAfterThreeSeconds()
    {
        var hit = HitPlayer();
        var body = hit.transform.GetChild(0);
        hit.transform.rotation = Quaternion.Euler(20, 0, 0);
        Trigger("Area", "AttackArea", new Vector3(1.5f, 0, 1.5f), 3);
        Engine.Step();
        Assert.Equal(90, hit.currenHP);
        Assert.Equal(90f, Get<Slider>(hit, "HP").value);
        var rb = hit.GetComponent<Rigidbody>();
        Near(new Vector3(-35.36f, 0, -35.36f), rb.velocity); // 50 away from the area
        Assert.False(body.GetComponent<CapsuleCollider>().enabled);

        Engine.Run(0.55f);
        Assert.True(body.GetComponent<CapsuleCollider>().enabled);
        Engine.Run(2.35f);
        Assert.NotEqual(Vector3.zero, rb.velocity);
        Engine.Run(0.15f);
        Assert.Equal(Vector3.zero, rb.velocity);
        Near(0f, Quaternion.Angle(Quaternion.identity, hit.transform.rotation));
        Assert.Equal(90, hit.currenHP);
        Assert.False(hit.isDeath);

        // less than one unit from the area's center: still 50
        Trigger("Area", "AttackArea", hit.transform.position + new Vector3(0.3f, 0, -0.4f), 3);
        Engine.Step();
        Near(new Vector3(-30, 0, 40), rb.velocity);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayerHitDiesOnlyBelowZero()
    {
        var hit = HitPlayer();
        hit.force = 0;
        var area = Trigger("Area", "AttackArea", new Vector3(1.5f, 0, 1.5f), 3);
        for (int i = 0; i < 11; i++)
        {
            Assert.False(hit.isDeath);
            area.SetActive(true);
            Engine.Run(0.05f);
            area.SetActive(false);
            Engine.Run(0.55f);
        }
        Assert.Equal(-10, hit.currenHP);
        Assert.True(hit.isDeath);
    }

    [Fact]
    public void RollingWhenHitCountersOntoTheWeakPointInsteadOfDamage()
    {
        var hit = HitPlayer();
        hit.transform.GetChild(0).gameObject.AddComponent<BoxCollider>(); // two colliders: each touch comes twice
        var elbow = GameObject.Find("Elbow_L");
        Engine.Set(hit, "time", 0.5f);
        Engine.Set(hit, "CounterRange", 1000f);
        Press(KeyCode.Q);
        var area = Trigger("Area", "AttackArea", new Vector3(1.5f, 0, 1.5f), 3);
        Engine.Step();
        area.SetActive(false);
        Assert.Equal(100, hit.currenHP);
        Assert.Equal(0.5f, Time.timeScale);

        Engine.Run(3.6f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(elbow.activeSelf);
        Assert.True(GameObject.Find("Chest").GetComponent<Animator>().GetBool("Elbow_L"));
        Assert.Equal(2, hit.WeakList.Count);
        Engine.Run(2f);
        Assert.Equal(new[] { GameObject.Find("Elbow_R") }, hit.WeakList);
        Assert.Equal(100, hit.currenHP);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AStruckRollOutOfRangeOrWithNoWeakPointLeftArmsNoLaterCounter(bool weakPoints)
    {
        var hit = HitPlayer(weakPoints);
        Engine.Set(hit, "time", 0.5f);
        Press(KeyCode.Q);
        var area = Trigger("Area", "AttackArea", new Vector3(1.5f, 0, 1.5f), 3);
        Engine.Run(0.05f);
        area.SetActive(false);
        Engine.Run(3.6f);
        Engine.Set(hit, "CounterRange", 1000f);
        Press(KeyCode.Q);
        Engine.Run(2.5f);
        Assert.False(GameObject.Find("Chest").GetComponent<Animator>().GetBool("Elbow_L"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayerHpLosesTenPerHitAndDiesAtZero()
    {
        var player = Thing("Player", "Player", Vector3.zero, typeof(Rigidbody), typeof(BoxCollider), typeof(PlayerHP));
        var hp = player.GetComponent<PlayerHP>();
        hp.HP = Obj("HP", typeof(Slider)).GetComponent<Slider>();
        hp.HP.maxValue = 100;
        var area = Trigger("Area", "AttackArea", Vector3.zero, 3);
        area.SetActive(false);
        Engine.Step();
        for (int i = 0; i < 9; i++)
        {
            area.SetActive(true);
            Engine.Run(0.05f);
            area.SetActive(false);
            Engine.Run(0.05f);
        }
        Assert.Equal(10f, hp.HP.value);
        Assert.False(hp.isDeath);
        Trigger("bill", "AttackArea", Vector3.zero, 1); // both checks: 10 to -10
        Engine.Run(0.05f);
        Assert.Equal(-10, hp.currenHP);
        Assert.True(hp.isDeath);
    }

    [Theory]
    [InlineData(typeof(BarrelCounter), KeyCode.Q, 3f)]
    [InlineData(typeof(Counter), KeyCode.Escape, 0f)]
    public void CounterTurnsOrMovesOntoTheFirstWeakPointAndRefills(Type script, KeyCode key, float roll)
    {
        var (weak, points) = BossScene();
        var player = Thing("Player", "Player", Vector3.zero, typeof(Rigidbody), typeof(BoxCollider));
        var counter = player.AddComponent(script);
        Engine.Set(counter, "time", 0.5f);
        Engine.Step();

        Press(key);
        Assert.Equal(roll > 0 ? 0.5f : 1f, Time.timeScale);
        Engine.Run(roll + 0.1f);
        Near(Vector3.zero, player.transform.position);
        Near(0f, Vector3.Angle(player.transform.forward, points[0].transform.position), 0.5f);

        Engine.Set(counter, "CounterRange", 1000f);
        Press(key);
        Engine.Run(roll + 0.6f);
        Near(points[0].transform.position, player.transform.position, 1.5f);
        Assert.False(points[0].activeSelf);
        Assert.True(GameObject.Find("Chest").GetComponent<Animator>().GetBool("Elbow_L"));
        var list = Get<List<GameObject>>(counter, "WeakList");
        Engine.Run(1.5f);
        Assert.Equal(2, list.Count);
        Engine.Run(0.6f);
        Assert.Equal(new[] { points[1] }, list);

        points[2].SetActive(true);
        weak.WeakSet = true;
        Engine.Step();
        Assert.Equal(new[] { points[1], points[2] }, list);
        Assert.False(weak.WeakSet);

        // touching a point that is not the head drops that one; with none left the key throws nothing
        player.transform.position = points[2].transform.position;
        Engine.Run(2.1f);
        Assert.Equal(new[] { points[1] }, list);
        player.transform.position = points[1].transform.position;
        Engine.Run(2.1f);
        Assert.Empty(list);
        Press(key);
        Engine.Run(roll + 0.1f);
        Assert.Empty(Engine.Errors);
    }
}
