/*
 * Drives the third-person character with simulated sticks and buttons and checks the results.
 * Street builds one scene with a level camera carrying CameraFollowChar and a disabled
 * PickingUpObjectCamera, plus a player at a chosen spot and facing. It fills the player and cam
 * fields, so each test calls it before anything else. The tests then set input, advance the engine
 * a set number of frames, and assert on rotation, flight, stamina, velocity and the pick-up
 * states.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class ControlTests : GameTest
{
    /// <summary>
    /// Null until Street runs; it is assigned inside the Engine.Build callback.
    /// </summary>
    GTAThirdPersonCharacter player;
    Camera cam;

    void Street(Vector3 at, Vector3 facing)
    {
        Engine.Build(() =>
        {
            cam = CharacterScene.Level();
            cam.gameObject.AddComponent<CameraFollowChar>();
            // Disabled at the start, because the pick-up test expects it to take over from
            // CameraFollowChar only while a lift is shown.
            cam.gameObject.AddComponent<PickingUpObjectCamera>().enabled = false;
            player = CharacterScene.Player(at);
            player.transform.forward = facing;
        });
    }

    [Fact]
    public void Control_WalkTurnAndFly_FollowTheSticks()
    {
        Street(Vector3.zero, Vector3.forward);
        player.canFly = true;
        // The axis is held for 10 frames and then set back to 0, so later steps do not keep
        // turning the hero.
        Input.SetAxis("Horizontal", 1);
        Engine.Step(10);
        Assert.True(player.transform.eulerAngles.y > 30);   // the stick turns the hero
        Input.SetAxis("Horizontal", 0);

        CrossPlatformInputManager.SetButtonDown("Jump");   // with wings, jump takes off
        Engine.Step(1);
        Assert.True(player.IsFlying);
        Input.SetAxis("Vertical", 1);
        Engine.Step(50);
        // Unity's Vector3 == compares approximately, so the velocity only has to be within a tiny
        // distance of forward times 20.
        Assert.True(player.transform.forward * 20 == player.M_Rigidbody.velocity);   // full speed ahead
        Assert.True(player.staminaParam < 1);                                      // flying tires

        CrossPlatformInputManager.SetButtonDown("Jump");   // jump again to drop out of the air
        Engine.Step(1);
        Assert.False(player.IsFlying);
        Assert.True(player.M_Rigidbody.useGravity);

        CrossPlatformInputManager.SetButtonDown("Jump");
        Engine.Step(2);
        // Set two frames after the third Jump press, once flight has started again.
        player.staminaParam = 0.06f;   // nearly exhausted: flight ends by itself
        Engine.Step(60);
        Assert.False(player.IsFlying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Control_PickUpObject_LiftsHoldsAndThrowsIt()
    {
        // The crate is created at the origin, so x = -1.7 facing +x puts the player just beside
        // it, looking at it.
        Street(new Vector3(-1.7f, 0, 0), Vector3.right);   // at the crate's side, facing it
        var crate = new GameObject("Crate");
        Engine.Build(() =>
        {
            crate.AddComponent<BoxCollider>();
            crate.AddComponent<Rigidbody>();
            crate.AddComponent<PickableObject>().IsPivotInCenter = true;
        });
        Engine.Step(100);
        var follow = cam.GetComponent<CameraFollowChar>();
        // With precision 1, xUnit rounds both values to one decimal, so a camera-to-Hips distance
        // from 2.95 to 3.05 passes.
        Assert.Equal(3, Vector3.Distance(cam.transform.position, player.transform.Find("Hips").position), 1);

        CrossPlatformInputManager.SetButtonDown("PickUpObject");
        Engine.Step(3);
        Assert.Equal(CharPickingUpObject.PickingState.lifting, player.PickUpObjectController.PickingUpState);
        Assert.False(follow.enabled);   // the pick-up camera shows the lift
        Engine.Step(170);
        Assert.Equal(CharPickingUpObject.PickingState.holding, player.PickUpObjectController.PickingUpState);
        Assert.True(crate.GetComponent<Rigidbody>().isKinematic);
        Assert.True(follow.enabled);

        CrossPlatformInputManager.SetButtonDown("PickUpObject");   // throw it
        Engine.Step(50);
        Assert.True(player.PickUpObjectController == null);
        var body = crate.GetComponent<Rigidbody>();
        Assert.False(body.isKinematic);
        // The player faces +x, so 21 is the forward part of the throw and 7 the upward part.
        Assert.True(new Vector3(21, 7, 0) == body.velocity);   // thrown forward and up
        Assert.Empty(Engine.Exceptions);
    }
}
