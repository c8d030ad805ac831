/*
 * Checks the flight and manoeuvre scripts by holding keys or axes for set spans of frames. It then
 * compares position, Euler angles, speed fields and Time.timeScale against per-second rates worked
 * out at 60 frames a second. Keys set with Input.SetKey and axes set with Input.SetAxis stay set
 * until cleared, so each is switched off before the next phase.
 */
using UnityEngine;
using Xunit;

public class FlightTests : SceneTest
{
    [Fact]
    public void KeyboardFlightMovesPitchesRollsAndTurnsAround()
    {
        var go = Obj("Player");
        go.transform.rotation = Quaternion.Euler(10, 0, 0);
        var player = go.AddComponent<Control_PlayerMove>();
        Engine.Step();
        Engine.Run(1f);
        // At rest the player flies 50 units a second along its own forward, here pitched 10
        // degrees.
        Near(Quaternion.Euler(10, 0, 0) * new Vector3(0, 0, 50), player.transform.position, 1f);

        Input.SetKey(KeyCode.LeftShift, true);
        Vector3 before = player.transform.position;
        Engine.Run(1f);
        Input.SetKey(KeyCode.LeftShift, false);
        // Holding LeftShift doubles the speed to 100.
        Near(100f, (player.transform.position - before).magnitude, 2f);

        Hold(KeyCode.W, 0.5f);
        // W pitches at 50 degrees a second: 10 + 25 = 35 after half a second. A rolls at the same
        // rate.
        Near(35f, player.transform.eulerAngles.x, 1.5f);
        Hold(KeyCode.A, 0.5f);
        Near(25f, player.transform.eulerAngles.z, 1.5f);

        Press(KeyCode.R);
        Assert.Equal(0f, player.forwardSpeed);
        before = player.transform.position;
        Engine.Run(0.4f);
        // R stops the player: forward speed drops to 0 and it stays put. By 0.6 seconds the yaw
        // reaches 180 and the old speed of 50 returns.
        Near(before, player.transform.position, 0.001f);
        Engine.Run(0.2f);
        Near(180f, player.transform.eulerAngles.y, 0.5f);
        Assert.Equal(50f, player.forwardSpeed); // the speed before the turn

        // the start pitch comes back, the roll goes, the yaw of the turn stays
        player.isInitialize = true;
        Engine.Step();
        Near(new Vector3(10, 180, 0), player.transform.eulerAngles, 0.05f);
        Assert.False(player.isInitialize);
    }

    [Fact]
    public void SimpleFlightMovesAlongUpAndTurnsWithTheAxes()
    {
        var plane = Obj("Plane").AddComponent<AircraftController>();
        Engine.Run(1f);
        // AircraftController moves along its up axis at 50 a second, so y is 50 after one second.
        Near(new Vector3(0, 50, 0), plane.transform.position, 0.5f);

        Input.SetAxis("Vertical", -1f);
        Engine.Run(0.5f);
        Input.SetAxis("Vertical", 0f);
        // Vertical -1 pitches at 100 degrees a second, giving 50 after half a second.
        Near(50f, plane.transform.eulerAngles.x, 1.5f);

        Input.SetAxis("Horizontal", 1f);
        Engine.Run(0.2f);
        Near(20f, plane.transform.eulerAngles.z, 0.5f); // 100 degrees a second for 0.2 s
    }

    [Fact]
    public void TestMoverTurnsMovesAndLifts()
    {
        var go = Obj("Player", typeof(Rigidbody));
        go.GetComponent<Rigidbody>().useGravity = false;
        go.AddComponent<TestPlayerMove>();
        Engine.Step();
        // The first frame sets the yaw to 180.
        Near(180f, go.transform.eulerAngles.y, 0.01f);

        Hold(KeyCode.RightArrow, 1 / 60f); // one frame
        // 182 wraps to -178, the same heading, and stays there
        Near(182f, go.transform.eulerAngles.y, 0.01f);
        Engine.Step();
        Near(182f, go.transform.eulerAngles.y, 0.01f);

        Vector3 before = go.transform.position;
        Hold(KeyCode.W, 1 / 60f); // one frame
        // W moves the object 2 units in a single frame.
        Near(2f, (go.transform.position - before).magnitude, 0.001f);

        Input.SetKey(KeyCode.Space, true);
        Engine.Run(0.1f);
        // 1000 N on 1 kg for 0.1 s; the last frame's push waits for the next physics step
        Near(new Vector3(0, 100, 0), go.GetComponent<Rigidbody>().velocity, 0.5f);
    }

    [Fact]
    public void DodgeRollSpinsStepsAsideAndWaitsOutItsCooldown()
    {
        var roll = Obj("Player").AddComponent<AircraftDodgeRoll>();
        Engine.Step();
        Hold(KeyCode.E, 1 / 60f); // one frame
        Engine.Run(14 / 60f); // 15 frames of 12 degrees
        Near(180f, roll.transform.eulerAngles.z, 0.1f);
        Engine.Run(0.3f);
        // By then the dodge has also shifted the player 1 unit from the origin.
        Near(1f, roll.transform.position.magnitude, 0.05f);

        Vector3 after = roll.transform.position;
        Press(KeyCode.Q);
        Engine.Run(0.3f);
        // Q during the cooldown does nothing: the position stays exactly the same.
        Assert.Equal(after, roll.transform.position);

        Engine.Run(0.7f);
        // About 1.55 seconds after the E press the cooldown has passed, and Q moves the player
        // again.
        Press(KeyCode.Q);
        Engine.Run(0.3f);
        Assert.NotEqual(after, roll.transform.position);
    }

    [Fact]
    public void BarrelRollCirclesAtHalfSpeedAndEndsWhereItStarted()
    {
        var roll = Obj("Player").AddComponent<Control_BarrelRoll>();
        Engine.Step();
        Hold(KeyCode.Q, 1 / 60f); // one frame
        // The barrel roll halves Time.timeScale as soon as it starts.
        Assert.Equal(0.5f, Time.timeScale);

        Engine.Run(1.5f); // 0.75 s of game time: half way round
        // Half way round, the player is 20 from the start, so the circle has a diameter of 20. By
        // 3.1 seconds of real time the roll has closed the circle, put timeScale back to 1 and
        // returned to the identity rotation.
        Near(20f, roll.transform.position.magnitude, 1f);
        Engine.Run(1.6f);
        Assert.Equal(1f, Time.timeScale);
        Near(Vector3.zero, roll.transform.position, 0.01f);
        Near(0f, Quaternion.Angle(Quaternion.identity, roll.transform.rotation), 0.1f);
    }
}
