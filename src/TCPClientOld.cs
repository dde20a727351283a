/*
 * Receives skeleton text over TCP and feeds the newest receive straight to ReadDataOld components.
 * Nothing connects until the settings window's Start button calls startClientSocket with the typed
 * address. A background thread then overwrites RecevieData with each receive and sets hasRecevie,
 * and Update on the main thread passes that text either to a grid of readers or to a single one.
 * No framing is done, so one receive is treated as one frame.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class TCPClientOld : MonoBehaviour
{
	Socket clientSocket;
	private static byte[] result = new byte[1024 * 1024];
	public string ipStr="192.168.1.57";
	public int port=7001;
	public string RecevieData;
	public ReadDataOld[] rd;
	public ReadDataOld rd1;
	private Thread myThread;
	private bool hasRecevie;
	private GameObject[] robot;
	public int row=2;
	public int col=2;
	public bool isTeam;
	private Vector3 pos;
	private int angle;
	private bool isOnDraw=true;

	private string ipAddress;
	private string fpsString;
	public Rect windowDialog;

	public GameObject targetP;


	void Start(){
		windowDialog=new Rect(0,0,400,400);		
		ipAddress=ipStr;
		fpsString="96";
	}

	public void startClientSocket ()
	{
		
		ipStr=ipAddress;
		// The port is set to 7001 here, whatever the Inspector holds.
		port=7001;
		float f= float.Parse(fpsString);
		InvokeRepeating("readArrayListData",1.0f,1.0f/f);
		
		IPAddress ip = IPAddress.Parse(ipStr);
		
		
		clientSocket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);		
		IPEndPoint extPoint = new IPEndPoint (ip, port);
		IAsyncResult connResult = clientSocket.BeginConnect(extPoint,new AsyncCallback(connectCallback),clientSocket);  
		// This runs from OnGUI, so the main thread blocks for up to 3 s while the connect
		// completes.
		bool success = connResult.AsyncWaitHandle.WaitOne(3000, true);  
		if (!success)  
		{   //超时  
			clientSocket.Close();
			Closed();
			Debug.Log("connect time out");
			return;
		}
		///子线程
		myThread = new Thread(new ThreadStart(ReceiveMessage));
		myThread.IsBackground = true;//当前台线程执行完之后，后后天线程立即自动终止
		myThread.Start();
		TCPClinetP tCPClientP=(TCPClinetP)targetP.GetComponent("TCPClinetP");
		tCPClientP.startClientSocketTo(ipAddress);
	}
	private void ReceiveMessage(){
		while (true) {  
			try {
				int receiveNumber = clientSocket.Receive (result);
				// A return of 0 means the server has closed.
				if(receiveNumber==0){
					clientSocket.Close();
					break;
				}
				RecevieData = Encoding.ASCII.GetString (result, 0, receiveNumber);
				hasRecevie=true;
			} catch (Exception e) {
				print(e.ToString());
				// On any receive error, this thread shuts down and closes the socket and the loop
				// ends; the receiver is not restarted.
				clientSocket.Shutdown(SocketShutdown.Both);
				clientSocket.Close();				
				break;
			}		
		}
	}
	void Update ()
	{
		// Only the latest receive is used: several receives between two frames overwrite
		// RecevieData, and only the last reaches the skeleton.
		if (hasRecevie && RecevieData != string.Empty) {
			// Cleared before posing, so data that arrives meanwhile is posed on the next frame.
			hasRecevie=false;

			if(isTeam){
				for(int i=0;i<col;i++){
					for(int j=0;j<row;j++){
						// Team mode walks col by row cells, and rd[i*row + j] covers indices 0 to
						// row*col - 1, so rd needs at least row*col entries. With the 2 by 2
						// defaults, that is rd[0] to rd[3].
						rd[i*row+j].SkeletonTracker(RecevieData,0,0);
					}
				}
			}else{
				// rd1 is always posed here; rd[0] also gets the frame when rd has an entry and
				// that component is enabled.
				rd1.SkeletonTracker(RecevieData,0,0);
				if(rd !=null &&rd.Length>=1&&rd[0].enabled){
					rd[0].SkeletonTracker(RecevieData,0,0);
				}
			  }
			
		}
	}

	void OnDisable ()
	{
		Debug.Log ("断开连接Disconnect!!!");
		if(myThread !=null)
		{
			myThread.Abort();
		}
		Closed();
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
			startClientSocket ();
			isOnDraw=false;
		}
		ipAddress=GUI.TextField(new Rect(60,40,200,80),ipAddress,20);
		fpsString=GUI.TextField(new Rect(60,160,200,80),fpsString,20);
		
		GUI.DragWindow(new Rect(0,0,Screen.width,Screen.height));//窗口可拖动
	}
	private void connectCallback(IAsyncResult asyncConnect) {
		Debug.Log ("tcp connectSuccess");
	}
	#region Socket ConnectCallback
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
