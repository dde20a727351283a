/*
 * Runs each job of the scripts end to end on the example's scene. A test builds the scene through
 * Program.Build or SceneTest.Connect, plays the device side over loopback sockets or reports keys,
 * button presses and touches to Engine, steps frames, and then checks transforms, label texts and
 * the texts drawn by OnGUI. SceneTest.Dispose quits the engine after every test, so each test
 * starts from an empty scene. Port 7001 carries skeleton frames; in the mocap scene port 7003
 * carries the device's marker and gesture records.
 */
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>One short test a job, through the scripts as the example's scene joins them.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void LiveMotionCaptureFeedsQueuedFramesToTheAvatar()
    {
        NetworkStream server = Connect("mocap", 7001)[0];
        // Half a frame, a pause and then the rest check that a frame split across reads is joined
        // again before the "||" that ends it.
        Send(server, Mocap(1).Substring(0, 100));
        Thread.Sleep(100);
        Send(server, Mocap(1).Substring(100) + "||" + Mocap(2) + "||");
        // Bone n's angles come from tokens 6n+3 to 6n+5: for Hips (n = 1) in Mocap(1) these are
        // 10, 11 and 12, shown as (11, -10, -12); LeftHand is n = 21.
        Until(() => Angles("Hips") == Euler(1, 1));
        Assert.Equal(Euler(21, 1), Angles("LeftHand"));
        Assert.Equal("(-0.07, 0.16, 0.09)", At("Root").localPosition.ToString());
    }

    [Fact]
    public void SpaceMakesTheNextFramesPositionTheOrigin()
    {
        Program.Build("mocap", "127.0.0.1");
        Engine.keyDown = KeyCode.Space;
        Engine.Frame(0.1f);
        ReadDate rd = Find<ReadDate>("Root");
        rd.SkeletonTracker(Mocap(0), 0, 0);
        Assert.Equal("(0.00, 0.15, 0.00)", At("Root").localPosition.ToString());
        rd.SkeletonTracker(Mocap(100), 0, 0);
        // Space made Mocap(0) the origin, putting Root at (0, 0.15, 0); tokens 100 higher move it
        // by (-1, 1, 1) from there.
        Assert.Equal("(-1.00, 1.15, 1.00)", At("Root").localPosition.ToString());

        Engine.Quit();
        Program.Build("old", "127.0.0.1");
        Engine.keyDown = KeyCode.Space;
        Engine.Frame(0.1f);
        ReadDataOld old = Find<ReadDataOld>("Root");
        old.SkeletonTracker(Old(0), 0, 0);
        old.SkeletonTracker(Old(100), 0, 0);
        Assert.Equal("(-1.00, 1.01, 1.00)", At("Hips").localPosition.ToString());
    }

    [Fact]
    public void SettingsWindowsStartConnectsToTheTypedAddress()
    {
        NetworkStream[] first = Connect("mocap", 7001, 7003);
        Assert.Equal("setting IP FPS Start 127.0.0.1 96 Gamera", string.Join(" ", Engine.drawn).Trim());
        Engine.pressed = "Start";
        Engine.Frame(0.1f);
        Accept(7001);
        Accept(7003);
        Engine.Frame(0.1f);
        Assert.DoesNotContain("setting", Engine.drawn);
        // Pressing Start made both clients connect anew and closed their first connections, so
        // each of those reads sees end of stream.
        foreach (NetworkStream device in first) Assert.Equal(0, device.Read(new byte[1], 0, 1));

        Engine.Quit();
        Program.Build("old", "127.0.0.1");
        Engine.Frame(0.1f);
        Assert.Equal("setting IP FPS Start 127.0.0.1 96", string.Join(" ", Engine.drawn).Trim());
    }

    [Fact]
    public void OldClientPosesTheReceivedFrameAfterStart()
    {
        Send(Connect("old", 7001)[0], Old(1));
        Until(() => Angles("LeftHand") == "(65.00, -64.00, -66.00)");
        Assert.Equal("(-0.01, 0.02, 0.03)", At("Hips").localPosition.ToString());
    }

    [Fact]
    public void DeviceMovesTheMarkerAndShowsTheGesture()
    {
        NetworkStream device = Connect("mocap", 7001, 7003)[1];
        // The record is split inside the gesture code; the coordinates 2 5 0 are expected on the
        // marker as (-2, 0, 5).
        Send(device, "vect_Mass:2 5 0||R P");
        Thread.Sleep(100);
        Send(device, "0||");
        Until(() => Engine.drawn.Contains(RightClick));
        Assert.Equal("(-2.00, 0.00, 5.00)", At("Marker").position.ToString());
    }

    [Fact]
    public void HandTakesTheIncenseAndSetsItOnTheBurner()
    {
        Program.Build("mocap", "127.0.0.1");
        GameObject incense = GameObject.Find("Incense");
        Engine.Touch(GameObject.Find("RightHandCollider"), incense);
        Assert.Equal("Character1_RightHandThumb1", incense.transform.parent.gameObject.name);
        // The incense takes RightPosition and RightRot from Item(), relative to the right thumb.
        Assert.Equal("(0.00, 0.05, 0.00)", incense.transform.localPosition.ToString());
        Assert.Equal("(0.00, 90.00, 0.00)", incense.transform.localEulerAngles.ToString());
        Engine.Touch(incense, GameObject.Find("Burner"));
        Assert.Null(incense.transform.parent);
        // Set on the burner, the incense is unparented and moved to its TargetPosition, and the
        // hand is free again.
        Assert.Equal("(-0.50, 0.90, 1.20)", incense.transform.position.ToString());
        Assert.False(Find<FingerCheck>("RightHandCollider").IsPickUp);
    }

    [Fact]
    public void PlaylistShowsEachNameInTurnWithABlankBetween()
    {
        Program.Build("mocap", "127.0.0.1");
        UILabel label = Find<UILabel>("PlaylistLabel");
        Engine.Frame(0.1f);
        Assert.Equal("Bow", label.text);
        Assert.Equal("(0.00, 0.00, 3.00)", At("Bow(Clone)").position.ToString());
        // One 2 s frame passes Bow's play time, so its clone is removed and the label stays blank
        // until Offer's 1 s wait has passed.
        Engine.Frame(2);
        Assert.Equal("", label.text);
        Assert.Null(GameObject.Find("Bow(Clone)"));
        Engine.Frame(1);
        Assert.Equal("Offer", label.text);
        Engine.Frame(2);
        Assert.Equal("", label.text);
        Assert.Null(GameObject.Find("Offer(Clone)"));
    }

    [Fact]
    public void LabelStaysOverItsTargetThroughBothCameras()
    {
        Program.Build("mocap", "127.0.0.1");
        At("Incense").position = new Vector3(0.52f, 2, 1);
        Engine.Frame(0.1f);
        // Incense at (0.52, 2, 1) lies at viewport (0.552, 0.6) of the main camera, which sits at
        // (0, 1, -10) with its 10 by 10 view. The UI camera's 1024 by 768 view turns that into
        // (53.248, 76.8), which the test expects as (53, 76, 0).
        Assert.Equal("(53.00, 76.00, 0.00)", At("ItemLabel").localPosition.ToString());
    }

    [Fact]
    public void VRCameraFollowsTheHead()
    {
        Program.Build("mocap", "127.0.0.1");
        At("Root").position = new Vector3(1, 2, 3);
        Engine.Frame(0.1f);
        // Hips is 1 above Root and Head 0.6 above Hips, so Root at (1, 2, 3) puts the head at (1,
        // 3.6, 3).
        Assert.Equal("(1.00, 3.60, 3.00)", At("VRCamera").position.ToString());
    }

    [Fact]
    public void QuittingClosesEachClientsSockets()
    {
        NetworkStream[] mocap = Connect("mocap", 7001, 7003);
        // Quit sends OnDisable to each client; afterwards the reads see end of stream on both
        // mocap connections and on the old one.
        Engine.Quit();
        NetworkStream old = Connect("old", 7001)[0];
        Engine.Quit();
        foreach (NetworkStream device in mocap.Concat(new[] { old })) Assert.Equal(0, device.Read(new byte[1], 0, 1));
    }
}
