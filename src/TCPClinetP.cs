/*
 * Talks to a device over TCP. After startClientSocketTo connects, a background thread reads ASCII
 * text and splits it into "||"-terminated records. Records of the form "vect_Mass:x y z" update
 * massVect, and Update then copies that into _centreOfGravity each frame. Other records whose
 * second space-separated word starts with "P" are queued under a lock, and Update hands one of
 * them per frame to shoot.startShoot. Start must run before data arrives, because it fills the
 * separators that addArrayList splits on. OnDisable aborts the thread and closes the socket.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

public class TCPClinetP : MonoBehaviour
{
    public ArrayList aList;
    private string[] splitStr;
    /// <summary>
    /// Partial record left over after the last "||" of the previous read.
    /// </summary>
    private string restStr = "";
    private bool hasRecevie = false;
    public string RecevieData;
    public string ipStr = "192.168.1.101";
    public int port = 7003;
    private Socket clientSocket;
    private Thread myThread;
    public Shoot shoot;
    private bool bfire;
    private string instructStr;
    /// <summary>
    /// Queue of command records, shared between the receive thread and Update; every access locks
    /// it.
    /// </summary>
    private ArrayList actionList = new ArrayList();
    public Transform _centreOfGravity;
    public Vector3 massVect= new Vector3();
    char[] massDataSpliter1 = new char[1];
    char[] massDataSpliter2 = new char[1];
    Vector3 _massVectPostion = new Vector3(0, 0, 0);
    public float y = 0f;

    void Start()
    {
        aList = new ArrayList();
        splitStr = new string[] { "||" };
        bfire = false;
        massDataSpliter1[0] = ':';
        massDataSpliter2[0] = ' ';
    }

    void Update()
    {
        // The flag is set on the receive thread; only one queued command is handed to shoot per
        // frame, and the flag stays raised while commands are queued.
        if (bfire)
        {
            lock (actionList)
            {
                if (shoot != null && actionList.Count > 0)
                {
                    string forUse = (string)actionList[0];
                    shoot.startShoot(forUse);
                    actionList.RemoveAt(0);
                }
                bfire = actionList.Count > 0;
            }
        }
        // Mass x is mirrored into world x and mass y drives world z. Height comes from the y
        // field, not from the third mass value.
        _centreOfGravity.position = new Vector3(-massVect.x,y, massVect.y);
    }

    public void startClientSocketTo(string str)
    {
        // A new connection replaces the one before it.
        OnDisable();
        // Throws FormatException if the string is not a valid IP address. Only the port field is
        // used for the endpoint.
        IPAddress ip = IPAddress.Parse(str);
        clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        IPEndPoint point = new IPEndPoint(ip, port);
        IAsyncResult result = clientSocket.BeginConnect(point, connectCallback, clientSocket);
        // Blocks the caller for up to 3000 ms. A refused connect also completes the wait; the
        // receive loop then sees Connected as false and closes the socket.
        bool success = result.AsyncWaitHandle.WaitOne(3000, true);
        if (!success)
        {
            clientSocket.Close();
            // Closed does not shut down the socket once it is closed, but it still sets the field
            // to null.
            Closed();
            Debug.Log("p connect time out");
            return;
        }
        myThread = new Thread(ReceiveMessage);
        myThread.IsBackground = true;
        myThread.Start();
    }

    /// <summary>
    /// A single 64 KB buffer, static, so it is shared by every instance. Each read decodes only the
    /// bytes that Receive filled.
    /// </summary>
    static byte[] result = new byte[1024 * 64];
    void ReceiveMessage()
    {
        while (true)
        {
            if (!clientSocket.Connected)
            {
                Debug.Log("Failed to clientSocket server.");
                clientSocket.Close();
                break;
            }
            try
            {
                // A record split across two reads is joined again in addArrayList. A return of 0
                // means the device has closed; Connected stays true, so the loop ends here.
                int receiveLength = clientSocket.Receive(result);
                if (receiveLength == 0)
                {
                    Debug.Log("Failed to clientSocket server.");
                    clientSocket.Close();
                    break;
                }
                // ASCII decoding turns any byte above 127 into '?'.
                RecevieData = Encoding.ASCII.GetString(result, 0, receiveLength);
                hasRecevie = true;
                addArrayList(RecevieData);
            }
            catch (Exception ex)
            {
                // Malformed mass data throws inside addArrayList and lands here, which ends the
                // receive loop.
                print(ex.ToString());
                Debug.Log("ReceiveMessage catch error for P");
                break;
            }
        }
    }



    void addArrayList(string str)
    {
        if (hasRecevie && str != string.Empty)
        {
            // Example: restStr "" plus "vect_Mass:1 2 3||fire P1||vec" splits into "vect_Mass:1 2
            // 3", "fire P1" and "vec". The first sets massVect to (1,2,3), the second is queued,
            // and "vec" waits for the next read.
            string[] sArray = (restStr + str).Split(splitStr, StringSplitOptions.None);
            // The last element is skipped because it follows the final "||"; text after the final
            // separator is kept and joined to the next read.
            restStr = sArray[sArray.Length - 1];
            for (int i = 0; i < sArray.Length - 1; i++)
            {
                // The record must split on ':' into exactly two parts, and the value part needs at
                // least three space-separated numbers.
                string[] sArrayOne = (sArray[i]).Split(massDataSpliter1, StringSplitOptions.RemoveEmptyEntries);
                if (sArrayOne.Length == 2 && sArrayOne[0].Equals("vect_Mass"))
                {
                    string[] sArrayTwo = sArrayOne[1].Split(massDataSpliter2, StringSplitOptions.RemoveEmptyEntries);
                    massVect.x = float.Parse(sArrayTwo[0]);
                    massVect.y = float.Parse(sArrayTwo[1]);
                    massVect.z = float.Parse(sArrayTwo[2]);
                }
                else
                {
                    instructStr = sArray[i];
                    hasRecevie = false;
                    // Splits on every single space, so runs of spaces produce empty words.
                    string[] sArray1 = Regex.Split(sArray[i], " ", RegexOptions.IgnoreCase);
                    if (sArray1.Length > 1 && sArray1[1].StartsWith("P"))
                    {
                        lock (actionList)
                        {
                            actionList.Add(sArray[i]);
                        }
                    }
                    // Raised even when nothing was queued; Update lowers it again once the queue
                    // is empty.
                    bfire = true;
                }
            }
        }
    }

    void OnDisable()
    {
        if (myThread != null)
        {
            myThread.Abort();
        }
        Closed();
    }

    void connectCallback(IAsyncResult asyncConnect)
    {
        Debug.Log(" p connectSuccess");
    }

    public void Closed()
    {
        // Shutdown happens only on a connected socket, but the field is always set to null.
        if (clientSocket != null && clientSocket.Connected)
        {
            clientSocket.Shutdown(SocketShutdown.Both);
            clientSocket.Close();
        }
        clientSocket = null;
    }
}
