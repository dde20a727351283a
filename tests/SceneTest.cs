using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The scene is static and the device ports are fixed.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's scenes on the stand-in engine; a TcpListener on 127.0.0.1 stands in for a
/// device where a test needs one.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected const string RightClick = "手势为：右手单击";
    private readonly Dictionary<int, TcpListener> listeners = new Dictionary<int, TcpListener>();
    private readonly List<TcpClient> accepted = new List<TcpClient>();

    public void Dispose()
    {
        Engine.Quit();
        foreach (TcpClient client in accepted) client.Close();
        foreach (TcpListener listener in listeners.Values) listener.Stop();
    }

    /// <summary>
    /// Builds the scene with devices listening on the ports, runs its first frame (in `old`, then
    /// a press of Start) and returns each device's side of the connection the clients made.
    /// </summary>
    protected NetworkStream[] Connect(string scene, params int[] ports)
    {
        foreach (int port in ports.Where(p => !listeners.ContainsKey(p)))
        {
            listeners[port] = new TcpListener(IPAddress.Loopback, port);
            listeners[port].Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listeners[port].Start();
        }
        Program.Build(scene, "127.0.0.1");
        Engine.Frame(0.1f);
        if (scene == "old")
        {
            Engine.pressed = "Start";
            Engine.Frame(0.1f);
        }
        return ports.Select(Accept).ToArray();
    }

    protected NetworkStream Accept(int port)
    {
        var client = listeners[port].AcceptTcpClientAsync();
        Assert.True(client.Wait(3000), "no connection");
        accepted.Add(client.Result);
        NetworkStream stream = client.Result.GetStream();
        stream.ReadTimeout = 3000;
        return stream;
    }

    /// <summary>The device ends its side of the sending, as a device does when it closes.</summary>
    protected void EndSending(NetworkStream stream)
    {
        accepted.Single(client => client.GetStream() == stream).Client.Shutdown(SocketShutdown.Send);
    }

    protected static void Send(NetworkStream stream, string text)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        stream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>Steps frames of 0.1 s until the condition holds, for a few seconds at most.</summary>
    protected static void Until(Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            Engine.Frame(0.1f);
            Thread.Sleep(20);
        }
        Assert.True(done());
    }

    protected static Transform At(string name) { return GameObject.Find(name).transform; }
    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>A TCPClient frame of 133 tokens, token i being i + k.</summary>
    protected static string Mocap(int k) { return string.Join(" ", Enumerable.Range(k, 133)); }
    /// <summary>A TCPClientOld frame of 66 tokens, token i being i + k.</summary>
    protected static string Old(int k) { return string.Join(" ", Enumerable.Range(k, 66)); }

    /// <summary>Bone n's angles (a, b, c) of Mocap(k), as the avatar shows them: (b, -a, -c).</summary>
    protected static string Euler(int n, int k) { return new Vector3(6 * n + 4 + k, -(6 * n + 3 + k), -(6 * n + 5 + k)).ToString(); }
    protected static string Angles(string bone) { return At(bone).localEulerAngles.ToString(); }
}
