/*
 * Receives skeleton frames over TCP and feeds them to a ReadDate at a set rate. Start connects at
 * once. A background thread then reads into a shared buffer, decodes it as ASCII and passes it to
 * addArrayList, which splits it on "||", carries an unfinished tail over to the next read and
 * queues well-formed fragments in aList. On the main thread, readArrayListData runs every 1/fps
 * seconds and hands the oldest queued frame to rd1. aList serves as the lock for both threads.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Collections;
using System.Threading;
using System.Text.RegularExpressions;

public class TCPClient : MonoBehaviour
{
	Socket clientSocket;
	/// <summary>
	/// Because the field is static, one 1 MB buffer is shared by every TCPClient instance, and each
	/// Receive overwrites it from index 0.
	/// </summary>
	private static byte[] result = new byte[1024 * 1024];
	public string ipStr="192.168.1.101";
	public int port=6001;
	public string RecevieData;
	public ReadDate[] rd;
	public ReadDate rd1;
	private Thread myThread;
	private bool hasRecevie;
	private GameObject[] robot;
	public int row=2;
	public int col=2;
	public bool isTeam;
	public ArrayList aList; 
	private bool isOnDraw=true;
	private string filePath;
	private String[] splitStr;
	/// <summary>
	/// Holds the text after the last "||" of the previous receive and is prefixed to the next one;
	/// it is only touched under the aList lock.
	/// </summary>
	private string restStr="";
	private string ipAddress;
	private string fpsString;
	public Rect windowDialog;
	public bool toggleVal;	 
	private string toggleStr="Gamera";
	public GameObject targetP;	

	void Start(){
		windowDialog=new Rect(0,0,400,400);		
		ipAddress=ipStr;
		fpsString="96";
		splitStr=new String[]{"||"};
		filePath=Application.dataPath+"/recevieData.txt";
		aList=new ArrayList();
		startClientSocket ();
	}

	/// <summary>
	/// Expects "ip port fps" separated by single spaces and only logs the parsed parts. Fewer than
	/// three tokens, or a port or rate that does not parse, throws.
	/// </summary>
	private void startClientSocketTo(string str){
		string[] processData = Regex.Split(str, " ", RegexOptions.IgnoreCase);
		Debug.Log("ip"+processData[0]);
		Debug.Log("port"+int.Parse(processData[1]));
		Debug.Log("sever-fps" + float.Parse(processData[2]));
	}

	/// <summary>
	/// The port is replaced by 7001 on each call. With the default rate "96", the dequeue tick runs
	/// every 1/96 ≈ 0.0104 s, starting 1 s after the call. The tick is scheduled before the
	/// connect, so it runs even if the connect times out. The connect wait blocks the calling
	/// thread for up to 3 s.
	/// </summary>
	void startClientSocket ()
	{
		ipStr=ipAddress;
		port=7001;
		float f= float.Parse(fpsString);
		InvokeRepeating("readArrayListData",1.0f,1.0f/f);
		//1.连接IP地址
		IPAddress ip = IPAddress.Parse(ipStr);
		clientSocket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);		
		IPEndPoint extPoint = new IPEndPoint (ip, port);
		//2.连接Socket
		IAsyncResult connResult = clientSocket.BeginConnect(extPoint,new AsyncCallback(connectCallback),clientSocket);  
		bool success = connResult.AsyncWaitHandle.WaitOne(3000, true);
		if (!success)  
		{   //超时  
			clientSocket.Close();
			Closed();
			Debug.Log("connect time out");
			return;
		}	
		//3.创建线程，Start线程
		myThread = new Thread(new ThreadStart(ReceiveMessage));
		myThread.IsBackground = true;//当前台线程执行完之后，后后天线程立即自动终止
		myThread.Start();
		// Reached only after a successful connect; passes the typed address string to the
		// TCPClinetP component on targetP.
		TCPClinetP tCPClientP=(TCPClinetP)targetP.GetComponent("TCPClinetP");
		tCPClientP.startClientSocketTo(ipAddress);
	}
	void OnGUI(){
		if(isOnDraw){
			windowDialog=GUI.Window(0,windowDialog,new GUI.WindowFunction(AddWindow),"setting");
		}
	}
	void  AddWindow(int windowID){
		GUI.Label(new Rect(30,40,40,40),"IP");		
		GUI.Label(new Rect(30,180,40,40),"FPS");
		
		if(GUI.Button(new Rect(60,280,200,50),"Start")){
			// Ends the connection made at Start before connecting to the typed address.
			OnDisable ();
			startClientSocket ();
			isOnDraw=false;
		}
		ipAddress=GUI.TextField(new Rect(60,40,200,80),ipAddress,20);
		fpsString=GUI.TextField(new Rect(60,160,200,80),fpsString,20);
		if(toggleVal!=GUI.Toggle(new Rect(320,200,250,100),toggleVal,toggleStr)){
			toggleVal=!toggleVal;
		}
		GUI.DragWindow(new Rect(0,0,Screen.width,Screen.height));//窗口可拖动
	}
	void ReceiveMessage(){
		while (true) {
			if(!clientSocket.Connected){
				Debug.Log("Failed to clientSocket server.");  
				clientSocket.Close();  
				break;
			}
			try {
				// A return of 0 means the peer has closed; Connected stays true, so the loop ends here.
				int receiveNumber = clientSocket.Receive (result);
				if(receiveNumber==0){
					Debug.Log("Failed to clientSocket server.");
					clientSocket.Close();
					break;
				}
				// RecevieData and hasRecevie are written here on the receive thread; addArrayList
				// reads them after taking the lock.
				RecevieData = Encoding.ASCII.GetString (result, 0, receiveNumber);
				hasRecevie=true;
				addArrayList(RecevieData);
			} catch (Exception e) {
				print(e.ToString());
				Debug.Log("ReceiveMessage catch error");
				break;
			}		
		}
	}

	private void writeFile(string str){
		FileStream fs=new FileStream(filePath,FileMode.Create,FileAccess.Write);
		StreamWriter sw=new StreamWriter(fs);
		sw.WriteLine(str);
		sw.Close();
		fs.Close();
	}

	private void addArrayList(string str){
		lock(aList){
			// Caps the queue: once it holds more than 10 frames, all of them are dropped before
			// new ones are added, so playback skips ahead.
			if(aList.Count>10){
				aList.Clear();
			}
			if(hasRecevie && RecevieData != string.Empty)
			{ 
				// One receive may hold several frames split by "||". A fragment counts only if it
				// has exactly 133 tokens and a numeric first token. The text after the last "||" is
				// kept and joined to the next receive.
				string[] strs = (restStr+str).Split (splitStr, StringSplitOptions.None);
				// Example: restStr "a" and str "b||c d||e" give "ab", "c d" and "e". "ab" and "c
				// d" are checked and queued, and "e" becomes the new restStr. Input ending in "||"
				// leaves an empty rest.
				restStr=strs[strs.Length-1];

				for (int i = 0; i < strs.Length-1; i++) {
					string[] numData=Regex.Split(strs[i]," ", RegexOptions.IgnoreCase);
					if(numData.Length==133 && isNumberic(numData[0])){
						aList.Add(strs[i]);
					}
					hasRecevie=false;
				}  
			}}

	}

	/// <summary>
	/// Returns true when float.Parse accepts the text under the current culture; any exception,
	/// including one for null, yields false.
	/// </summary>
	private bool isNumberic(string message){
		try{
			float.Parse(message);
			return true;
		}catch{
			return false;
		}
	}

	private void readArrayListData(){
		try{
			lock (aList) 
			{
				// Count > 1 keeps at least one frame queued. With [f1, f2], only f1 is posed and
				// removed, and a lone f2 waits until another frame arrives.
				if(rd1!=null&&aList!=null && aList.Count>1){
					string dataStr=(string)aList[0];
					rd1.SkeletonTracker (dataStr, 0, 0);
					aList.RemoveAt(0);
				}

			}}catch(Exception e){
			Debug.Log("read ArrayLIst  error: "+ e.Message);
		}
	}

	void Update ()
	{

	}

	/// <summary>
	/// Runs when the component is disabled and from the Start button. It stops the receive thread
	/// first, then Closed releases the socket.
	/// </summary>
	void OnDisable ()
	{
		Debug.Log ("Disconnect");
		if(myThread !=null)
		{
			myThread.Abort();
		}
		Closed();
	}
	#region Socket ConnectCallback
	private void connectCallback(IAsyncResult asyncConnect) {
		Debug.Log ("tcp connectSuccess");
	}
	/// <summary>
	/// Shuts down only a socket that is still connected, but clears the field in every case, so a
	/// later call does nothing.
	/// </summary>
	public void Closed()  
	{  
		if (clientSocket != null && clientSocket.Connected)  
		{  
			clientSocket.Shutdown(SocketShutdown.Both);  
			clientSocket.Close();  
		}  
		clientSocket = null;		
	}  
	#endregion
}
