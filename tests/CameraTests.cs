/*
 * Drives each camera script through a scripted scene. A test builds objects with Obj, fills
 * private fields by name with Engine.Set, feeds mouse axes and keys, and advances frames with
 * Engine.Step or Engine.Run. It then checks positions, Euler angles and fields of view with Near
 * and Looks. Rates are worked per frame at 60 frames a second, so Run(1f) is 60 updates. Values
 * set with Mouse stay in force across later frames until they are set again.
 */
using System;
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
    /// <summary>
    /// Sets both mouse axes at once. The tests rely on these values lasting through every later
    /// frame, so they set them back to zero before steps where nothing should turn.
    /// </summary>
    static void Mouse(float x, float y)
    {
        Input.SetAxis("Mouse X", x);
        Input.SetAxis("Mouse Y", y);
    }

    /// <summary>
    /// Passes when the angle between the transform's forward and the wanted direction is under the
    /// tolerance, which is one degree unless given. The direction need not be normalized, because
    /// Vector3.Angle compares directions only.
    /// </summary>
    static void Looks(Vector3 direction, Transform t, float degrees = 1f) =>
        Assert.True(Vector3.Angle(direction, t.forward) < degrees, $"looks along {t.forward}, not {direction}");

    [Fact]
    public void FollowCameraEasesBehindTheTargetAndAimsAtItsPivot()
    {
        // Yawed 90 degrees, the target faces +x. The resting spot (90,5,0) is therefore 10 units
        // behind and 5 above it, and the look direction (10,-5,0) runs from there to the target's
        // own position.
        var target = Obj("Player").transform;
        target.position = new Vector3(100, 0, 0);
        target.rotation = Quaternion.Euler(0, 90, 0);
        var cam = Engine.Set(Obj("Cam").AddComponent<FollowCamera>(), "target", target);
        Engine.Step();
        Near(new Vector3(90, 5, 0) * (5 / 60f), cam.transform.position); // 5 x dt of the gap
        Engine.Run(4f);
        Near(new Vector3(90, 5, 0), cam.transform.position);
        Looks(new Vector3(10, -5, 0), cam.transform);
    }

    [Theory]
    [InlineData(typeof(CamFlight))]
    [InlineData(typeof(Camera_Move))]
    public void ChaseCameraWidensAbove50AndLooksAheadOfTheTarget(Type script)
    {
        // Without gravity the body keeps the velocity set below, so the speed the chase script
        // reads stays fixed through each Run.
        var player = Obj("Player", typeof(Rigidbody));
        var body = player.GetComponent<Rigidbody>();
        body.useGravity = false;
        body.velocity = new Vector3(0, 0, 60);
        var cam = Obj("Cam", typeof(Camera));
        var chase = Engine.Set(cam.AddComponent(script), "target", player.transform);
        var lens = cam.GetComponent<Camera>();
        Engine.Run(2f);
        // At a speed of 60 the lens settles at 80 degrees. At 50 it returns to the base 60, so the
        // widening starts only above 50.
        Near(80f, lens.fieldOfView);

        body.velocity = new Vector3(0, 0, 50); // not faster than 50
        Engine.Run(2f);
        Near(60f, lens.fieldOfView);

        body.velocity = Vector3.zero;
        Engine.Run(4f);
        Vector3 offset = Get<Vector3>(chase, "positionOffset");
        Near(player.transform.position + offset, cam.transform.position, 0.15f); // the shake adds up
        // The look point is 15 units along +z from the player, its unrotated forward, rather than
        // the player itself.
        Looks(player.transform.position + new Vector3(0, 0, 15) - cam.transform.position, cam.transform);
    }

    [Fact]
    public void CameraMoveCSwitchesToTheViewFromBehindThePlayerTowardTheBoss()
    {
        var player = Obj("Player").transform;
        var boss = Obj("Boss").transform;
        boss.position = new Vector3(100, 0, 0);
        var cam = Obj("Cam", typeof(Camera), typeof(Camera_Move));
        Engine.Set(cam.GetComponent<Camera_Move>(), "target", player);
        Engine.Set(cam.GetComponent<Camera_Move>(), "Boss", boss);
        Engine.Run(3f);
        // (0,2,-8) is the default view: 8 behind and 2 above the unrotated player.
        Near(new Vector3(0, 2, -8), cam.transform.position, 0.15f);

        player.rotation = Quaternion.Euler(0, 90, 0); // the boss view keeps to the world line
        Press(KeyCode.C);
        Engine.Run(3f);
        // In the boss view the camera lies on the world line from the boss through the player, on
        // the far side. It sits sqrt(68) out, the flat length of the (0,2,-8) offset, at height 2,
        // and aims at (15,0,0), which is 15 units past the player toward the boss.
        Near(new Vector3(-Mathf.Sqrt(68), 2, 0), cam.transform.position, 0.15f);
        Looks(new Vector3(15 + Mathf.Sqrt(68), -2, 0), cam.transform);

        player.rotation = Quaternion.identity;
        Press(KeyCode.C);
        Engine.Run(3f);
        Near(new Vector3(0, 2, -8), cam.transform.position, 0.15f);
        Hold(KeyCode.JoystickButton6, 0.5f); // held: one switch
        Engine.Run(3f);
        Near(new Vector3(-Mathf.Sqrt(68), 2, 0), cam.transform.position, 0.15f);
        // no Rigidbody on the target: the base field of view, no error
        Near(60f, cam.GetComponent<Camera>().fieldOfView);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FollowTargetKeepsItsOffsetAndTurnsTowardTheRoll()
    {
        var target = Obj("Player");
        target.transform.position = new Vector3(5, 0, 0);
        target.transform.rotation = Quaternion.Euler(0, 0, 30);
        var follow = Engine.Set(Obj("Cam").AddComponent<FollowTarget>(), "target", target);
        Engine.Step();
        // The (0,7,0) offset holds from the first frame, with no easing.
        Near(new Vector3(5, 7, 0), follow.transform.position);

        target.transform.position = new Vector3(10, 0, 20);
        Engine.Run(1f);
        Near(new Vector3(10, 7, 20), follow.transform.position);
        // The 30 degree roll turns the follower's yaw toward -30, closing 1/60 of the remaining
        // gap each frame. After 61 frames (one Step and 60 from Run) the yaw is 360 - 30 x (1 -
        // (59/60)^61), about 341. Six more seconds bring it to 330.
        Near(360f - 30f * (1 - Mathf.Pow(59 / 60f, 61)), follow.transform.eulerAngles.y, 0.2f);
        Engine.Run(6f);
        Near(330f, follow.transform.eulerAngles.y, 0.2f);
    }

    [Fact]
    public void CameraControlKeepsItsWorldZWhileItsParentMoves()
    {
        var parent = Obj("Player").transform;
        var cam = Obj("Cam").AddComponent<CameraControl>();
        cam.transform.parent = parent;
        cam.transform.localPosition = new Vector3(0, 3, -10);
        Engine.Step();
        parent.position = new Vector3(5, 1, 40);
        Engine.Step();
        // x and y follow the parent (0 + 5, 3 + 1), while z stays at the world -10 it had before
        // the move instead of becoming 30.
        Near(new Vector3(5, 4, -10), cam.transform.position);
    }

    [Fact]
    public void MouseLookLocksTheCursorTurnsAndClampsThePitch()
    {
        // The script locks and hides the cursor by itself during its frames.
        var look = Obj("Cam").AddComponent<CameraMouseLook>();
        Mouse(1, -1);
        Engine.Run(1f); // 30 degrees a second on each axis
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Near(new Vector3(300, 210, 0), look.transform.localRotation.eulerAngles, 0.05f);

        Mouse(0, -10);
        Engine.Run(1f);
        // Mouse Y -10 pushes the pitch past its limit, so the view ends straight down: the pitch
        // is clamped at 90.
        Looks(Vector3.down, look.transform, 0.1f);
        Mouse(0, 1);
        Engine.Run(1f);
        // From the clamp at 90, one second at mouse Y 1 takes off 30, leaving pitch 60 with the
        // yaw of 210 kept. The stored pitch did not run past 90 while the mouse kept pushing.
        Near(new Vector3(60, 210, 0), look.transform.localRotation.eulerAngles, 0.05f);
    }

    [Fact]
    public void ViewCamPitchesAroundThePlayerByTheMouse()
    {
        var player = Obj("Player");
        var cam = Engine.Set(Obj("Cam").AddComponent<View_Cam>(), "player", player);
        cam.transform.position = new Vector3(0, 0, -10);
        Mouse(0, 1);
        Engine.Run(0.5f); // 30 frames of one degree
        // Mouse Y 1 turns the camera 30 degrees about the player at the origin. On the 10 unit
        // radius that gives y = -10 sin 30 = -5 and z = -10 cos 30 = -sqrt(75), with the camera
        // pitched to -30, read as 330.
        Near(new Vector3(0, -5, -Mathf.Sqrt(75)), cam.transform.position);
        Near(330f, cam.transform.eulerAngles.x, 0.05f);

        player.transform.rotation = Quaternion.Euler(0, 90, 0); // turned with the player
        cam.transform.RotateAround(Vector3.zero, Vector3.up, 90);
        Engine.Run(0.5f); // pitches about its own right, no roll
        // The turn carried the camera to (-sqrt(75),-5,0). Thirty more degrees about its new right
        // axis make 60 in all, so x = -10 cos 60 = -5 and y = -10 sin 60, with yaw 90 and no roll.
        Near(new Vector3(-5, -Mathf.Sqrt(75), 0), cam.transform.position);
        Near(new Vector3(300, 90, 0), cam.transform.eulerAngles, 0.05f);
    }

    [Fact]
    public void ViewMoveTurnsThePlayerAndClampsTheEyePitch()
    {
        var player = Obj("Player");
        var eye = Obj("Eye");
        eye.transform.parent = player.transform;
        var view = Obj("View").AddComponent<View_Move>();
        Engine.Set(view, "Eye", eye);
        Engine.Set(view, "Player", player);
        Engine.Set(view, "X_Sensi", 2f);
        Engine.Set(view, "Y_Sensi", 1.5f);
        Engine.Set(view, "Viewing_angle", 20f);
        Mouse(1, 1);
        Engine.Run(0.5f);
        // Thirty frames at mouse X 1 and X_Sensi 2 turn the player 2 degrees a frame, 60 in all.
        Near(60f, player.transform.eulerAngles.y, 0.05f);
        Near(330f, eye.transform.localRotation.eulerAngles.x, 0.05f); // -20 x 1.5

        Mouse(0, -1);
        Engine.Run(10 / 60f);
        // The stored pitch was held at Viewing_angle 20 while the mouse pushed further. Ten frames
        // at -1 bring it to 10, and times 1.5 that gives -15, read as 345.
        Near(345f, eye.transform.localRotation.eulerAngles.x, 0.05f); // from 20, not 30
    }

    [Fact]
    public void CockpitShakeMovesSmoothlyAroundItsStartingLocalPosition()
    {
        var parent = Obj("Player").transform;
        var shake = Engine.Set(Obj("Cockpit").AddComponent<CockpitCameraShake>(), "shakeIntensity", 0.1f);
        shake.transform.parent = parent;
        shake.transform.localPosition = new Vector3(0, 1, 2);
        float widest = 0;
        Vector3 last = shake.transform.localPosition;
        // Each frame moves the parent 1 along z, so the shake is checked in local space. The
        // offset must stay within 0.06 on x and y and be exactly zero on z, and it must move less
        // than 0.02 between frames while still reaching past 0.02 at some point.
        for (int i = 0; i < 180; i++)
        {
            parent.position += new Vector3(0, 0, 1);
            Engine.Step();
            Vector3 p = shake.transform.localPosition, d = p - new Vector3(0, 1, 2);
            Assert.True(Math.Abs(d.x) <= 0.06f && Math.Abs(d.y) <= 0.06f && d.z == 0, $"offset {d}");
            Assert.True((p - last).magnitude < 0.02f, $"jump {p - last}");
            widest = Math.Max(widest, d.magnitude);
            last = p;
        }
        Assert.True(widest > 0.02f);
    }

    [Fact]
    public void CockpitSwitcherVSwitchesTurnsTheViewClampedAndEasesBack()
    {
        var main = Obj("Main Camera", typeof(Camera));
        var cockpit = Obj("Cockpit Camera", typeof(Camera));
        var view = Obj("View").transform;
        view.parent = cockpit.transform;
        var rig = Obj("Switcher");
        // The rig stays inactive while its fields are set, so the component first runs with all
        // three references in place. On activation the cockpit camera is off.
        rig.SetActive(false);
        var sw = rig.AddComponent<CameraSwitcher>();
        Engine.Set(sw, "mainCamera", main);
        Engine.Set(sw, "cockpitCamera", cockpit);
        Engine.Set(sw, "cockpitViewTarget", view);
        rig.SetActive(true);
        Assert.False(cockpit.activeSelf);

        Mouse(1, 0);
        Engine.Step(); // not in the cockpit: the mouse turns nothing
        Assert.Equal(Quaternion.identity, view.localRotation);

        Mouse(0, 0);
        Press(KeyCode.V);
        Assert.True(cockpit.activeSelf);
        Assert.False(main.activeSelf);
        Mouse(1, 0.3f);
        Engine.Run(2f); // yaw 100/s stops at 90, pitch -60
        Near(new Vector3(300, 90, 0), view.localRotation.eulerAngles, 0.05f);

        Mouse(0, 0);
        float turned = Quaternion.Angle(Quaternion.identity, view.localRotation);
        Engine.Run(1f); // 2 x dt of the angle a frame
        // Easing back removes 2 x dt of the angle each frame. After 60 frames the angle is turned
        // x (1 - 2/60)^60, about 0.13 of what it was.
        Near(turned * Mathf.Pow(1 - 2 / 60f, 60), Quaternion.Angle(Quaternion.identity, view.localRotation), 0.5f);

        // the next move goes on from the eased view (angles past 180 read as negative)
        Vector3 eased = view.localRotation.eulerAngles;
        Mouse(-0.1f, 0);
        Engine.Step();
        Near(eased.x, view.localRotation.eulerAngles.x, 0.01f);
        // Mouse X -0.1 at 100 degrees a second takes 10/60 of a degree off the yaw in one frame.
        // The move starts from the eased angle, and the pitch does not change.
        Near(eased.y - 10 / 60f, view.localRotation.eulerAngles.y, 0.01f);

        Mouse(0, 0);
        Press(KeyCode.V);
        Assert.True(main.activeSelf);
        Assert.False(cockpit.activeSelf);
    }
}
