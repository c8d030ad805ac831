using System;
using System.Linq;
using CriWare;
using CriWare.Assets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class JoyconTests : SceneTest
{
    readonly Joycon pad = new Joycon();

    public JoyconTests() => Obj("JoyconManager").AddComponent<JoyconManager>().j.Add(pad);

    static CriAtomCueReference Cue(string sheet) => new CriAtomCueReference(new CriAtomAcbAsset(sheet), 1);
    static int Starts(string sheet) => Engine.Log.Count(l => l.StartsWith($"CRI start: {sheet} "));

    /// <summary>Presses a controller button for one frame and releases it on the next.</summary>
    void Release(Joycon.Button b)
    {
        pad.SetButton(b, true);
        Engine.Step();
        pad.SetButton(b, false);
        Engine.Step();
    }

    GameObject Body(string name)
    {
        var go = Obj(name, typeof(Rigidbody));
        go.GetComponent<Rigidbody>().useGravity = false;
        return go;
    }

    [Theory]
    [InlineData(typeof(JoyconFlight), 70f)]
    [InlineData(typeof(JoyconFlight_sound), 0f)] // it restores its initial rotation, yaw included
    public void JoyconFlightFliesSteersRollsAndResets(Type script, float yawKept)
    {
        var go = Body("Player");
        Engine.Set(go.AddComponent(script), "rollCue", Cue("roll"));
        Engine.Step();
        pad.gyro = new Vector3(0.04f, -0.04f, 0.04f);
        Engine.Run(1f);
        Near(new Vector3(0, 80, 0), go.transform.position, 0.01f);
        Assert.Equal(Quaternion.identity, go.transform.rotation);

        // 40 deg/s about x and -y, smoothed: 30.8 deg each in the first second instead of 40,
        // 43.6 deg in all about the (1, -1, 0) axis
        pad.gyro = Vector3.one;
        Engine.Run(1f);
        Near(43.6f, Quaternion.Angle(Quaternion.identity, go.transform.rotation), 0.3f);
        Near(new Vector3(1, -1, 0), go.transform.rotation * new Vector3(1, -1, 0), 0.02f);

        pad.gyro = Vector3.zero;
        Engine.Run(1f);
        Quaternion before = go.transform.rotation;
        Vector3 side = go.transform.right;
        Release(Joycon.Button.DPAD_LEFT);
        Vector3 start = go.transform.position, ahead = go.transform.up;
        Assert.Equal(1, Starts("roll"));
        Engine.Run(29 / 60f);
        Near(180f, Quaternion.Angle(before, go.transform.rotation), 0.5f);
        // float elapsed time is just under 1 s after 60 frames: a 61st frame of 6 deg, then the snap
        Engine.Run(32 / 60f);
        // the slide of 5 on top of the flight on: 51 physics steps of 1.6
        Near(start + side * 5f + ahead * 81.6f, go.transform.position, 0.01f);
        Near(6f, Quaternion.Angle(before, go.transform.rotation), 0.1f);

        go.transform.rotation = Quaternion.Euler(20, 70, 30);
        Release(Joycon.Button.DPAD_DOWN);
        Near(new Vector3(0, yawKept, 0), go.transform.eulerAngles, 0.1f);
    }

    [Fact]
    public void RollIgnoresTheGyroAndFurtherRollsUntilItEnds()
    {
        var fly = Body("Player").AddComponent<JoyconFlight>();
        Engine.Set(fly, "rollCue", Cue("roll"));
        Engine.Step();
        Release(Joycon.Button.DPAD_RIGHT);
        pad.gyro = Vector3.one;
        Engine.Run(0.5f);
        Release(Joycon.Button.DPAD_LEFT);
        Assert.Equal(1, Starts("roll"));
        Engine.Run(27 / 60f); // 60 frames of the roll: 360 deg, the gyro left out
        Near(0f, Quaternion.Angle(Quaternion.identity, fly.transform.rotation), 0.01f);
        Assert.False(fly.isMoving);
        Engine.Run(2 / 60f);
        Assert.True(fly.isMoving);
    }

    [Fact]
    public void FlightWithoutAControllerStillFliesStraight()
    {
        JoyconManager.Instance.j.Clear();
        var go = Body("Player");
        go.AddComponent<JoyconFlight>();
        Engine.Step();
        Engine.Run(1f);
        Near(new Vector3(0, 80, 0), go.transform.position, 0.01f);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(typeof(FireBullet_ex))]
    [InlineData(typeof(FireBullet_ex_sound))]
    public void JoyconShotFiresEveryTenthOfASecondAndChargeShots(Type script)
    {
        var bullet = Engine.Prefab(Body("Bullet"));
        bullet.tag = "Bullet";
        var point = Obj("Muzzle");
        point.transform.position = new Vector3(0, 0, 2);
        var shot = Obj("Player").AddComponent(script);
        Engine.Set(shot, "firingPoint", point);
        Engine.Set(shot, "bullet", bullet);
        Engine.Set(shot, "shootCue", Cue("shot"));

        pad.SetButton(Joycon.Button.SHOULDER_2, true);
        Engine.Run(1f);
        pad.SetButton(Joycon.Button.SHOULDER_2, false);
        // a shot once 0.1 s has passed since the last; float time makes some gaps 7 frames at
        // 60 fps: frames 6, 12, 19, 26, 33, 39, 45, 52 and 59
        var shots = GameObject.FindGameObjectsWithTag("Bullet");
        Assert.Equal(9, shots.Length);
        Assert.Equal(9, Starts("shot"));
        Assert.Equal("Bullet", shots[0].name);
        Near(new Vector3(0, 30, 0), shots[0].GetComponent<Rigidbody>().velocity);
        Engine.Run(2f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));

        // 91 frames of charge: 30 + 60 * 91/180 and 1 + 3 * 91/180
        Input.SetMouseButton(1, true);
        Engine.Run(1.5f);
        Input.SetMouseButton(1, false);
        Engine.Step();
        var charge = Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        Near(new Vector3(0, 0, 60.33f), charge.GetComponent<Rigidbody>().velocity);
        Near(Vector3.one * 2.517f, charge.transform.localScale);
        Assert.Equal(9, Starts("shot"));
    }

    [Theory]
    [InlineData(typeof(PlayerMove), true)]
    [InlineData(typeof(JoyconTest1), false)]
    [InlineData(typeof(JoyConPointer), true)]
    public void PoseTakesTheOrientationWithWAndXSwapped(Type script, bool recenters)
    {
        var go = Body("Player");
        Engine.Set(go.AddComponent(script), "jc_ind", 0);
        pad.orientation = new Quaternion(0.6f, 0, 0, 0.8f);
        Engine.Step();
        Engine.Step();
        Quaternion q = go.transform.rotation;
        Near(new Vector3(0.8f, 0, 0), new Vector3(q.x, q.y, q.z));
        Near(0.6f, q.w);
        // PlayerMove pushes 4000 along its up for one frame of 1/60 s on mass 1
        var rb = go.GetComponent<Rigidbody>();
        if (script == typeof(PlayerMove)) Near(new Vector3(0, 66.67f, 0), rb.velocity);

        Release(Joycon.Button.DPAD_DOWN);
        q = go.transform.rotation;
        Near(recenters ? 1f : 0.8f, q.x);
        Near(recenters ? 0f : 0.6f, q.w);
        if (script != typeof(PlayerMove)) return;
        // at 30 frames a second the push is still 4000 a second: 2000 down (recentered) in 0.5 s
        Engine.Step(1 / 30f);
        Vector3 v = rb.velocity;
        for (int i = 0; i < 15; i++) Engine.Step(1 / 30f);
        Near(new Vector3(0, -2000, 0), rb.velocity - v, 0.5f);
    }

    [Fact]
    public void PointerRemovesItselfWhenItsControllerIsMissing()
    {
        var go = Obj("Pointer");
        go.AddComponent<JoyConPointer>().jc_ind = 1;
        Engine.Step();
        Assert.True(go == null);
    }

    [Fact]
    public void JoyconGameFlowStartsOnShoulderEndsAndGoesToTitle()
    {
        var fly = Body("Player").AddComponent<JoyconFlight>();
        var cam = Obj("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        var follow = cam.AddComponent<FollowCamera>();
        var kept = Obj("Boss");
        var hit = kept.AddComponent<Control_PlayerHit>();
        var boss = kept.AddComponent<BossHp>();
        kept.SetActive(false);
        var gm = Obj("GameManager").AddComponent<GameManager_sound>();
        Text Label(string f)
        {
            var t = Obj(f, typeof(Text)).GetComponent<Text>();
            Engine.Set(gm, f, t);
            return t;
        }
        Text start = Label("start"), clear = Label("clear"), death = Label("death");
        Engine.Set(gm, "hit", hit);
        Engine.Set(gm, "bosshp", boss);
        Engine.Set(gm, "bgmCue", Cue("bgm"));

        Engine.Step();
        Assert.True(start.enabled);
        Assert.False(fly.enabled || follow.enabled);

        pad.SetButton(Joycon.Button.SHOULDER_2, true);
        Engine.Run(0.2f);
        pad.SetButton(Joycon.Button.SHOULDER_2, false);
        Engine.Step();
        Assert.True(fly.enabled && follow.enabled);
        Assert.False(start.enabled);
        Assert.Equal(1, Starts("bgm"));

        boss.isClear = true;
        Engine.Step();
        Assert.True(clear.enabled);
        Assert.False(gm.isStart || fly.enabled || follow.enabled);

        boss.isClear = false;
        Release(Joycon.Button.SHOULDER_2);
        Assert.True(fly.enabled);
        Assert.Equal(1, Starts("bgm"));
        hit.isDeath = true;
        Engine.Step();
        Assert.True(death.enabled);
        Assert.False(fly.enabled || follow.enabled);

        pad.SetButton(Joycon.Button.SL, true);
        pad.SetButton(Joycon.Button.SR, true);
        var bgm = Get<CriAtomExPlayer>(gm, "bgmPlayer");
        Assert.Equal(CriAtomExPlayer.Status.Playing, bgm.PlayerStatus);
        Engine.Step();
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        Assert.Equal(CriAtomExPlayer.Status.Stop, bgm.PlayerStatus); // no music into the title
    }
}
