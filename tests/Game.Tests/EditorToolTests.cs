// Job 38: editor tools run from a component's context menu, as the Unity editor runs them.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene5;

public class EditorToolTests : GameTest
{
    [Fact]
    public void EditorTools_ClearRagdoll_RescaleChildren_CloneWaypoint()
    {
        // The arm gets a body, a collider and a joint, one of each kind that Clear is expected to
        // strip.
        var ragdoll = new GameObject("Ragdoll").AddComponent<ClearRagdoll>();
        Child("Arm", ragdoll, typeof(Rigidbody), typeof(CapsuleCollider), typeof(CharacterJoint));
        var model = new GameObject("Car").AddComponent<ApllayChildsAfterChangeScaleModels>();
        model.newScale = 2;
        Transform wheel = Child("Wheel", model, typeof(BoxCollider), typeof(WheelCollider));
        wheel.localPosition = new Vector3(1, 0.5f, 2);
        Transform route = new GameObject("Route").transform;
        CarWayPoint a = Child("A", route, typeof(CarWayPoint)).GetComponent<CarWayPoint>();
        a.list_otm.Add(Child("B", route, typeof(CarWayPoint)).GetComponent<CarWayPoint>());

        // RunContextMenu looks up the method whose ContextMenu label matches and calls it, as the
        // editor menu would.
        RunContextMenu(ragdoll, "Clear");
        Assert.DoesNotContain(ragdoll.GetComponentsInChildren<Component>(), c => c is Joint || c is Rigidbody || c is Collider);
        // With newScale 2: position (1, 0.5, 2) becomes (2, 1, 4), the default box size (1, 1, 1)
        // becomes (2, 2, 2), and the default wheel radius 0.5 becomes 1.
        foreach (string item in new[] { "Applay Transform", "Box Clolliders", "Whell Clolliders" }) RunContextMenu(model, item);
        Assert.Equal(new Vector3(2, 1, 4), wheel.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), wheel.GetComponent<BoxCollider>().size);
        Assert.Equal(1f, wheel.GetComponent<WheelCollider>().radius);
        // Clone appends a new "Waypoint" after B under the same parent, with an empty list of its
        // own.
        RunContextMenu(a, "Clone");
        Assert.Equal("B,Waypoint", string.Join(",", a.list_otm.Select(w => w.name)));
        Assert.Same(route, a.list_otm[1].transform.parent);
        Assert.Empty(a.list_otm[1].list_otm);
    }
}
