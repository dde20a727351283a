/*
 * Isolates single behaviours that the jobs depend on. Each test either builds the scene and calls
 * a script method directly (SkeletonTracker, startShoot), reports touches, or connects through
 * SceneTest and sends records. It then checks one outcome after at most a few frames.
 */
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on: the clients' filters, the gesture table, the items' refusals and the table clamp.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void TCPClientQueuesOnlyWholeNumericFramesAndHoldsTheNewestBack()
    {
        NetworkStream server = Connect("mocap", 7001)[0];
        // shortFrame drops the last of its 133 tokens and wordFirst begins with a letter; neither
        // of them may be queued.
        string shortFrame = Mocap(5).Substring(0, Mocap(5).LastIndexOf(' '));
        string wordFirst = "x" + Mocap(6).Substring(1);
        Send(server, Mocap(1) + "||" + Mocap(2) + "||" + shortFrame + "||" + wordFirst + "||");
        Until(() => Angles("Hips") == Euler(1, 1));
        Engine.Frame(0.1f);
        Assert.Equal(Euler(1, 1), Angles("Hips"));
        // Mocap(1) posed Hips, and Mocap(2), though whole, is still held back after one more
        // frame.
        Assert.Equal(new[] { Mocap(2) }, Find<TCPClient>("Client").aList.Cast<string>());
    }

    [Fact]
    public void ReadDateSkipsFramesStartingWithASpaceOrABar()
    {
        Program.Build("mocap", "127.0.0.1");
        ReadDate rd = Find<ReadDate>("Root");
        rd.SkeletonTracker(" " + Mocap(1), 0, 0);
        rd.SkeletonTracker("|" + Mocap(1), 0, 0);
        // Neither frame posed Hips, which keeps its zero angles.
        Assert.Equal("(0.00, 0.00, 0.00)", Angles("Hips"));
    }

    [Theory]
    [InlineData("R P0", RightClick)]
    [InlineData("L P0", "手势为：左手单击")]
    [InlineData("R P1", "手势为：右手连续双击")]
    [InlineData("L P1", "手势为：左手连续双击")]
    [InlineData("R P2", "手势为：右手向上翻")]
    [InlineData("L P2", "手势为：左手向上翻")]
    [InlineData("R P3", "手势为：右手外翻")]
    [InlineData("L P3", "手势为：左手内翻")]
    [InlineData("R P4", "手势为：右手内翻")]
    [InlineData("L P4", "手势为：左手外翻")]
    [InlineData("B P5", "手势为：双手单击掌")]
    [InlineData("B P6", "手势为：双手连续三击掌")]
    public void ShootShowsEachGestureAndKeepsItForAnUnmatchedCode(string record, string text)
    {
        Program.Build("mocap", "127.0.0.1");
        Shoot shoot = Find<Shoot>("Device");
        shoot.startShoot(record);
        // B P4 matches no entry, so the first record's text is still the one drawn in the next
        // frame.
        shoot.startShoot("B P4");
        Engine.Frame(0.1f);
        Assert.Contains(text, Engine.drawn);
    }

    [Fact]
    public void DeviceHandsOnEachPCommandOneAFrameAndNoOtherText()
    {
        NetworkStream device = Connect("mocap", 7001, 7003)[1];
        Send(device, "R P0||L X1||L P1||");
        // L X1 shows nothing, and L P1 is shown only one frame after R P0.
        Until(() => Engine.drawn.Contains(RightClick));
        Engine.Frame(0.1f);
        Assert.Contains("手势为：左手连续双击", Engine.drawn);
    }

    [Fact]
    public void EachClientClosesItsSideWhenItsDeviceCloses()
    {
        foreach (NetworkStream device in Connect("mocap", 7001, 7003))
        {
            // Shutting the device's sending side counts as the device closing; the client then
            // closes its socket, so the read returns 0.
            EndSending(device);
            Assert.Equal(0, device.Read(new byte[1], 0, 1));
        }
        Engine.Quit();
        NetworkStream old = Connect("old", 7001)[0];
        Send(old, Old(1));
        EndSending(old);
        Assert.Equal(0, old.Read(new byte[1], 0, 1));
        // The old client still poses the frame it received before the device closed.
        Until(() => Angles("LeftHand") == "(65.00, -64.00, -66.00)");
    }

    [Fact]
    public void ItemsRefuseABusyHandASecondHandAndTheWrongTarget()
    {
        Program.Build("mocap", "127.0.0.1");
        GameObject right = GameObject.Find("RightHandCollider"), incense = GameObject.Find("Incense"), cup = GameObject.Find("WineCup");
        Engine.Touch(right, incense);
        Engine.Touch(right, cup);
        // The right hand already holds the incense, so the cup stays where it was.
        Assert.Null(cup.transform.parent);
        Engine.Touch(GameObject.Find("LeftHandCollider"), incense);
        // The left hand cannot take the incense from the right hand, and the Table is no target
        // for incense.
        Engine.Touch(incense, GameObject.Find("Table"));
        Assert.Equal("Character1_RightHandThumb1", incense.transform.parent.gameObject.name);
        Assert.True(right.GetComponent<FingerCheck>().IsPickUp);
    }

    [Fact]
    public void CupSetOnTheTableIsMovedInsideItsBounds()
    {
        Program.Build("mocap", "127.0.0.1");
        GameObject cup = GameObject.Find("WineCup"), table = GameObject.Find("Table");
        Engine.Touch(GameObject.Find("LeftHandCollider"), cup);
        Assert.Equal("LeftHandThumb1", cup.transform.parent.gameObject.name);
        Assert.Equal("(0.00, -90.00, 0.00)", cup.transform.localEulerAngles.ToString());
        Engine.Touch(cup, table);
        // The Table's box spans x 0.4 to 1.6 and z 1.2 to 1.8; the cup is expected 0.04 inside the
        // near edges, half its 0.08 box, at the height of its TargetPosition.
        Assert.Equal("(0.44, 0.85, 1.24)", cup.transform.position.ToString());
        Engine.Touch(GameObject.Find("LeftHandCollider"), cup);
        cup.transform.position = new Vector3(2, 1, 2);
        Engine.Touch(cup, table);
        // From (2, 1, 2), beyond the far edges, the cup ends 0.04 inside them, at x 1.56 and z
        // 1.76.
        Assert.Equal("(1.56, 0.85, 1.76)", cup.transform.position.ToString());
    }
}
