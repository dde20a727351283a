using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One short test a job, through the scripts as the scene joins them on the stand-in engine.</summary>
public class JobTests : IDisposable
{
    public void Dispose()
    {
        Engine.Quit();
    }

    [Fact]
    public void VRCameraFollowsItsTarget()
    {
        GameObject head = new GameObject("Head");
        VRCameraHandler handler = new GameObject("VRCamera").AddComponent<VRCameraHandler>();
        handler.Target = head.transform;
        head.transform.position = new Vector3(1, 2, 3);
        Engine.Frame(0.1f);
        Assert.Equal("(1.00, 2.00, 3.00)", handler.transform.position.ToString());
    }
}
