/*
 * Play-mode checks of the Desert route's world features: station passengers and score, the
 * opposite train, the crane, the crossing barrier, distance culling, mesh combining, the
 * frame-rate label and scene helpers. Each test starts the route with Route and optional
 * Name=Value settings. It then drives play with Run commands such as key presses, clicks, button
 * presses and timed waits, and checks objects looked up by name through Find or Script.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Session
{
    /// <summary>
    /// Matches objects whose names start with "Passenger" and end with "(Clone)". A new array is
    /// built on every call, so its length reflects only the moment of that call.
    /// </summary>
    static GameObject[] Passengers() { return PlayerLoop.Objects().Where(g => g.name.StartsWith("Passenger") && g.name.EndsWith("(Clone)")).ToArray(); }

    [Fact]
    public void PassengersComeAndGoAtAStationAndTheEleventhScoresOnce()
    {
        Route("Desert", "Score=0", "OppositeTrain=False");
        // GotPassengerScore is static and lives for the whole process, so it is cleared here to
        // stop a value from an earlier test leaking in.
        TrainController.GotPassengerScore = false;
        Run("key c", "key c", "wait 1");
        Assert.True(Find("DoorBlocker0").renderer.enabled);
        Assert.False(Find("Door0").activeSelf);
        Assert.NotEmpty(Passengers());
        // The third argument is a precision in decimal places, so the z velocity must round to 0.8
        // at three places.
        Assert.Equal(0.8f, Passengers()[0].rigidbody.velocity.z, 3);
        Run("wait 45");
        PassengerSpawn spawn = Script<PassengerSpawn>();
        // At least eleven passengers must have spawned within the 45 second wait, and at most
        // forty.
        Assert.InRange(spawn.PassengerSpawned, 11, 40);
        Assert.InRange(Passengers().Length, 0, 4);
        // The score is exactly 1 even though eleven or more passengers spawned, so a point is not
        // added for each passenger.
        Assert.Equal(1f, TrainController.Score);
        Run("key d", "wait 0.05");
        Assert.False(Find("DoorBlocker0").renderer.enabled);
        Assert.True(Find("Door0").activeSelf);
    }

    [Fact]
    public void FreightCarsTakeNoPassengers()
    {
        // No settings follow the route name here, unlike the passenger test, and three seconds
        // pass without any passenger appearing.
        Route("Desert");
        Run("wait 3");
        Assert.Empty(Passengers());
        Assert.False(Find("DoorBlocker0").renderer.enabled);
    }

    [Fact]
    public void OppositeTrainIsHiddenUnlessItsSettingIsOn()
    {
        Route("Desert", "OppositeTrain=False");
        Assert.False(Find("OppositeEngine").activeSelf);
    }

    [Fact]
    public void OppositeTrainFollowsTheEngineAndStopsAtItsStationForAMinute()
    {
        Route("Desert");
        TrainController opposite = Find("OppositeEngine").GetComponent<TrainController>();
        // After two presses of w the opposite train must report engine 11 and show its first blue
        // wagon.
        Run("key w", "key w", "wait 0.05");
        Assert.Equal(11, opposite.SelectedEngine);
        Assert.True(opposite.WagonBlue[0].gameObject.activeInHierarchy);
        Run("wait 12");
        // Timeline: stopped with speed 0 at 12 s, still 0 at 60 s, and back to 10 by 70 s. The
        // stop therefore outlasts the 48 s after the first check and ends within the next 10.
        Assert.Equal(0f, opposite.SplineCurvy.Speed);
        Assert.True(opposite.GetComponent<OppositeTrainController>().Stopped);
        Run("wait 48");
        Assert.Equal(0f, opposite.SplineCurvy.Speed);
        Run("wait 10");
        Assert.Equal(10f, opposite.SplineCurvy.Speed);
    }

    [Fact]
    public void CraneLoadsCratesThenUnloadsThemEachForAPoint()
    {
        Route("Desert", "Score=0", "OppositeTrain=False");
        Assert.False(Find("CraneButton").activeSelf);
        // The do-while presses c at least once and would loop forever if CarIndex never reached
        // 30.
        do Run("key c"); while (Train.CarIndex != 30);
        Run("click tap");
        Assert.True(Find("CraneButton").activeSelf);
        Assert.False(Find("ToggleTrackButton").activeSelf);
        RailwayCrane crane = Script<RailwayCrane>();
        // Each cycle takes two rotations. The first hangs the cargo from the hook, and the second
        // adds one crate and one point, so after cycle i both equal i.
        for (int i = 1; i <= 3; i++)
        {
            Run("press RailwayCrane.RotateCrane", "wait 2");
            Assert.Same(crane.craneHook.transform, crane.cargo.transform.parent);
            Run("press RailwayCrane.RotateCrane", "wait 2");
            Assert.Equal(i, crane.CrateCount);
            Assert.Equal(i, (int)TrainController.Score);
        }
        Assert.Equal(3, crane.craneContainer.transform.childCount);
        // Three more rotations lower the crate count from 3 to 2 and raise the score from 3 to 4.
        Run("press RailwayCrane.RotateCrane", "wait 2", "press RailwayCrane.RotateCrane", "wait 2", "press RailwayCrane.RotateCrane", "wait 2");
        Assert.Equal(2, crane.CrateCount);
        Assert.Equal(4, (int)TrainController.Score);
    }

    [Fact]
    public void CrossingBarrierGoesDownAsTheTrainComesAndUpWhenItHasGone()
    {
        Route("Desert", "OppositeTrain=False");
        Animation arm = Find("Arm").animation;
        AudioSource bell = Find("RailCrossing").audio;
        Assert.False(arm.isPlaying);
        // Twenty presses of d, then six seconds with the barrier lowering and the bell ringing,
        // then six more with it rising and the bell silent.
        Run(Enumerable.Repeat("key d", 20).ToArray());
        Run("wait 6");
        Assert.Equal("RailCrossingDown", arm.playing);
        Assert.True(bell.isPlaying);
        Run("wait 6");
        Assert.Equal("RailCrossingUp", arm.playing);
        Assert.False(bell.isPlaying);
    }

    [Fact]
    public void SceneryIsCulledByDistanceFromTheTrain()
    {
        Route("Desert", "OppositeTrain=False");
        GameObject building = Find("StationBuilding");
        Assert.True(Find("TreeNear").activeSelf);
        Assert.False(Find("TreeFar").activeSelf);
        Assert.False(building.renderer.enabled);
        Assert.False(building.collider.enabled);
        Assert.False(Find("StationRoof").renderer.enabled);
        Assert.False(Find("PoleNear").activeSelf);
        // Nine presses of w must leave SelectedEngine at 18 before the pole checks.
        for (int i = 0; i < 9; i++) Run("key w");
        Assert.Equal(18, Train.SelectedEngine);
        Run("wait 0.05");
        Assert.True(Find("PoleNear").activeSelf);
        Assert.False(Find("PoleFar").activeSelf);
        Run(Enumerable.Repeat("key d", 20).ToArray());
        Run("wait 14");
        Assert.True(building.renderer.enabled);
        Assert.True(Find("StationRoof").collider.enabled);
        Assert.False(Find("TreeNear").activeSelf);
    }

    [Fact]
    public void WithLittleMemorySceneryIsCulledAtTwoThirdsOfTheDistance()
    {
        // The memory size is set before Route, so it is already in place when the route starts.
        SystemInfo.deviceMemorySize = 512;
        Route("Desert", "OppositeTrain=False");
        for (int i = 0; i < 9; i++) Run("key w");
        Run("wait 1");
        // 200 / 1.5 is about 133.333, and the cull distance must match it to three decimal places.
        Assert.Equal(200 / 1.5, Script<DistanceCull>().CullDistance, 3);
        Assert.False(Find("TreeFar").activeSelf);
        Assert.False(Find("PoleFar").activeSelf);
        Assert.False(Find("StationBuilding").renderer.enabled);
        Run(Enumerable.Repeat("key d", 10).ToArray());
        Run("wait 12");
        // Fewer presses and a shorter wait than in the full-distance test still hide TreeNear,
        // consistent with the shorter cull distance.
        Assert.False(Find("TreeNear").activeSelf);
    }

    [Fact]
    public void ChildMeshesAreCombinedByMaterialAndMergedIntoOneSkinnedMesh()
    {
        Route("Desert");
        Transform houses = Find("Houses").transform;
        Assert.All(Enumerable.Range(0, 3), i => Assert.False(houses.GetChild(i).renderer.enabled));
        // Children 3 and 4 are ordered by material name so that the Brick mesh comes first.
        Transform[] combined = Enumerable.Range(3, 2).Select(i => houses.GetChild(i)).OrderBy(t => t.renderer.material.name).ToArray();
        Assert.Equal(new[] { "Combined mesh", "Combined mesh" }, combined.Select(t => t.name));
        Mesh brick = combined[0].GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal("Brick", combined[0].renderer.material.name);
        Assert.Equal(8, brick.vertices.Length);
        Assert.Equal(new Vector3(120, 0, -50), brick.vertices[4]);
        // Two quads of four vertices each, with the second quad's indices offset by 4, which gives
        // the eight vertices checked above.
        Assert.Equal(new[] { 0, 2, 1, 2, 3, 1, 4, 6, 5, 6, 7, 5 }, brick.triangles);
        Assert.Equal(4, combined[1].GetComponent<MeshFilter>().sharedMesh.vertices.Length);

        GameObject signals = Find("Signals");
        SkinnedMeshRenderer skinned = signals.GetComponent<SkinnedMeshRenderer>();
        Assert.Same(skinned, signals.renderer);
        Assert.Equal(12, skinned.sharedMesh.vertices.Length);
        Assert.Equal(4, skinned.sharedMesh.triangles[6]);
        Assert.Equal(1, skinned.sharedMesh.boneWeights[5].boneIndex0);
        // Bone index 1 is Signal0 in this list, so vertex 5 in the boneWeights check is bound to
        // Signal0.
        Assert.Equal(new[] { "Signals", "Signal0", "Signal1" }, skinned.bones.Select(b => b.name));
        Assert.Equal("SignalLamp", skinned.material.name);
        Assert.False(Find("Signal0").renderer.enabled);
    }

    [Fact]
    public void FramesPerSecondShowsTheFrameRate()
    {
        Route("Desert");
        Run("wait 1");
        // After one second the label shows the rate with two decimal places.
        Assert.Equal("20.00", Find("FramesPerSecond").guiText.text);
    }

    [Fact]
    public void SceneHelpersPlaceTheFlagAimTheCamerasAndFitTheOverlay()
    {
        Route("Desert");
        Assert.Equal(new Vector3(106.5f, 0, 107), Find("Flag").transform.position);
        // Both rectangles are compared through ToString, so the check is on their formatted
        // values.
        Assert.Equal(new Rect(0, 0, 1280, 720).ToString(), Find("Overlay").guiTexture.pixelInset.ToString());
        Assert.Same(Train.CameraMain, Find("Canvas").GetComponent<Canvas>().worldCamera);
        Run("press GUIController.ChangeCamera", "press GUIController.ChangeCamera", "press GUIController.ChangeCamera", "wait 0.05");
        Transform ground = Train.GroundCamera.transform;
        // The ground camera must face the train, along the normalized vector from the camera to
        // the train.
        Assert.Equal((Train.transform.position - ground.position).normalized, ground.forward);
        Assert.Same(Train.GroundCamera, Find("Canvas").GetComponent<Canvas>().worldCamera);
    }
}
