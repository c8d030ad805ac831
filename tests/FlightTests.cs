using UnityEngine;
using Xunit;

public class FlightTests : SceneTest
{
    [Fact]
    public void KeyboardFlightMovesPitchesRollsAndTurnsAround()
    {
        var player = Obj("Player").AddComponent<Control_PlayerMove>();
        Engine.Step();
        Engine.Run(1f);
        Near(new Vector3(0, 0, 50), player.transform.position, 1f);

        Input.SetKey(KeyCode.LeftShift, true);
        Vector3 before = player.transform.position;
        Engine.Run(1f);
        Input.SetKey(KeyCode.LeftShift, false);
        Near(100f, (player.transform.position - before).magnitude, 2f);

        Hold(KeyCode.W, 0.5f);
        Near(25f, player.transform.eulerAngles.x, 1.5f);
        Hold(KeyCode.A, 0.5f);
        Near(25f, player.transform.eulerAngles.z, 1.5f);

        player.isInitialize = true;
        Engine.Step();
        Near(0f, player.transform.eulerAngles.x, 0.01f);
        Near(0f, player.transform.eulerAngles.z, 0.01f);
        Assert.False(player.isInitialize);

        Press(KeyCode.R);
        Assert.Equal(0f, player.forwardSpeed);
        before = player.transform.position;
        Engine.Run(0.4f);
        Near(before, player.transform.position, 0.001f);
        Engine.Run(0.2f);
        Near(180f, player.transform.eulerAngles.y, 0.5f);
        Assert.Equal(150f, player.forwardSpeed);
    }

    [Fact]
    public void InitializeKeepsOnlyTheYaw()
    {
        var go = Obj("Player");
        go.transform.rotation = Quaternion.Euler(10, 0, 0);
        var player = go.AddComponent<Control_PlayerMove>();
        player.forwardSpeed = 0;
        Engine.Step();
        go.transform.rotation = Quaternion.Euler(40, 70, 30);
        player.isInitialize = true;
        Engine.Step();
        Near(new Vector3(10, 70, 0), go.transform.eulerAngles, 0.05f);
    }

    [Fact]
    public void SimpleFlightMovesAlongUpAndTurnsWithTheAxes()
    {
        var plane = Obj("Plane").AddComponent<AircraftController>();
        Engine.Run(1f);
        Near(new Vector3(0, 50, 0), plane.transform.position, 0.5f);

        Input.SetAxis("Vertical", -1f);
        Engine.Run(0.5f);
        Input.SetAxis("Vertical", 0f);
        Near(50f, plane.transform.eulerAngles.x, 1.5f);

        Input.SetAxis("Horizontal", 1f);
        Engine.Run(0.2f);
        Assert.NotEqual(0f, plane.transform.eulerAngles.z);
    }

    [Fact]
    public void TestMoverTurnsMovesAndLifts()
    {
        var go = Obj("Player", typeof(Rigidbody));
        go.GetComponent<Rigidbody>().useGravity = false;
        go.AddComponent<TestPlayerMove>();
        Engine.Step();
        Near(180f, go.transform.eulerAngles.y, 0.01f);

        Input.SetKey(KeyCode.RightArrow, true);
        Engine.Step();
        Input.SetKey(KeyCode.RightArrow, false);
        // 182 wraps to -182, which is 178
        Near(178f, go.transform.eulerAngles.y, 0.01f);

        Vector3 before = go.transform.position;
        Input.SetKey(KeyCode.W, true);
        Engine.Step();
        Input.SetKey(KeyCode.W, false);
        Near(2f, (go.transform.position - before).magnitude, 0.001f);

        Input.SetKey(KeyCode.Space, true);
        Engine.Run(0.1f);
        Assert.True(go.GetComponent<Rigidbody>().velocity.y > 0);
    }

    [Fact]
    public void DodgeRollSpinsStepsAsideAndWaitsOutItsCooldown()
    {
        var roll = Obj("Player").AddComponent<AircraftDodgeRoll>();
        Engine.Step();
        Input.SetKey(KeyCode.E, true);
        Engine.Step();
        Input.SetKey(KeyCode.E, false);
        Engine.Run(14 / 60f); // 15 frames of 12 degrees
        Near(180f, roll.transform.eulerAngles.z, 0.1f);
        Engine.Run(0.3f);
        Near(1f, roll.transform.position.magnitude, 0.05f);

        Vector3 after = roll.transform.position;
        Press(KeyCode.Q);
        Engine.Run(0.3f);
        Assert.Equal(after, roll.transform.position);

        Engine.Run(0.7f);
        Press(KeyCode.Q);
        Engine.Run(0.3f);
        Assert.NotEqual(after, roll.transform.position);
    }

    [Fact]
    public void BarrelRollCirclesAtHalfSpeedAndEndsWhereItStarted()
    {
        var roll = Obj("Player").AddComponent<Control_BarrelRoll>();
        Engine.Step();
        Input.SetKey(KeyCode.Q, true);
        Engine.Step();
        Input.SetKey(KeyCode.Q, false);
        Assert.Equal(0.5f, Time.timeScale);

        Engine.Run(1.5f); // 0.75 s of game time: half way round
        Near(20f, roll.transform.position.magnitude, 1f);
        Engine.Run(1.6f);
        Assert.Equal(1f, Time.timeScale);
        Near(Vector3.zero, roll.transform.position, 0.01f);
        Near(0f, Quaternion.Angle(Quaternion.identity, roll.transform.rotation), 0.1f);
    }
}
