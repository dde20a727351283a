/*
 * Drives a humanoid skeleton from one text frame of space-separated numbers. Start looks up each
 * bone by its GameObject name in the scene. Each SkeletonTracker call then splits the frame into
 * tokens, places Root from the first three, and sets each bone's local Euler angles from the next
 * three-token group in a fixed bone order. Update only arms a flag on Space. The next
 * SkeletonTracker call uses that flag to record the current horizontal position in moveX and
 * moveZ, which later calls subtract so the figure is recentred on the given offsets.
 */
using UnityEngine;


public class ReadDataOld : MonoBehaviour
{
	/// <summary>
	/// Start sets this from the same "Hips" object as Hips, so the position written to Root and the
	/// angles written to Hips land on one transform when that object is found.
	/// </summary>
	public Transform Root;
	public Transform Hips;
	public Transform RightUpLeg;
	public Transform RightLeg;
	public Transform RightFoot;
	public Transform LeftUpLeg;
	public Transform LeftLeg;
	public Transform LeftFoot;
	public Transform Spine;
	public Transform Spine1;
	public Transform Spine2;
	public Transform Spine3;
	public Transform Neck;
	public Transform Head;
	public Transform RightShoulder;
	public Transform RightArm;
	public Transform RightForeArm;
	public Transform RightHand;
	public Transform LeftShoulder;
	public Transform LeftArm;
	public Transform LeftForeArm;
	public Transform LeftHand;



	private bool initMove=false;//开始走的位置作为开始
	/// <summary>
	/// Holds the horizontal position captured at the last Space-triggered recentre, already scaled
	/// and with X negated like Root, and is subtracted in every later placement. Both stay 0 unless
	/// set in the Inspector, so no recentring happens until Space is pressed.
	/// </summary>
	public float moveX;
	public float moveZ;

	/// <summary>
	/// Each lookup calls GameObject.Find twice, once to test and once to read, and GameObject.Find
	/// sees only active objects. A bone that is not found keeps its current field value (null
	/// unless set in the Inspector), and only a log line is written.
	/// </summary>
	void Start ()
	{
		if(GameObject.Find ("Hips")!=null){
			Root=GameObject.Find ("Hips").transform;
		}else{
			Debug.Log("Did not find the object Hips");
		}
		
		if(GameObject.Find ("Hips")!=null){
			Hips=GameObject.Find ("Hips").transform;
		}else{
			Debug.Log ("Did not find the object Hips");
		}
		
		if(GameObject.Find ("RightUpLeg")!=null){
			RightUpLeg=GameObject.Find ("RightUpLeg").transform;
		}else{
			Debug.Log ("Did not find the object RightUpLeg");
		}
		
		if(GameObject.Find ("RightLeg")!=null){
			RightLeg=GameObject.Find ("RightLeg").transform;
		}else{
			Debug.Log ("Did not find the object RightLeg");
		}
		
		if(GameObject.Find ("RightFoot")!=null){
			RightFoot=GameObject.Find ("RightFoot").transform;
		}else{
			Debug.Log ("Did not find the object RightFoot");
		}
		
		if(GameObject.Find ("LeftUpLeg")!=null){
			LeftUpLeg=GameObject.Find ("LeftUpLeg").transform;
		}else{
			Debug.Log ("Did not find the object LeftUpLeg");
		}
		
		if(GameObject.Find ("LeftLeg")!=null){
			LeftLeg=GameObject.Find ("LeftLeg").transform;
		}else{
			Debug.Log ("Did not find the object LeftLeg");
		}
		
		if(GameObject.Find ("LeftFoot")!=null){
			LeftFoot=GameObject.Find ("LeftFoot").transform;
		}else{
			Debug.Log ("Did not find the object LeftFoot");
		}
		
		if(GameObject.Find ("Spine")!=null){
			Spine=GameObject.Find ("Spine").transform;
		}else{
			Debug.Log ("Did not find the object Spine");
		}
		
		if(GameObject.Find ("Spine1")!=null){
			Spine1=GameObject.Find ("Spine1").transform;
		}else{
			Debug.Log ("Did not find the object Spine1");
		}
		
		if(GameObject.Find ("Spine2")!=null){
			Spine2=GameObject.Find ("Spine2").transform;
		}else{
			Debug.Log ("Did not find the object Spine2");
		}
		
		if(GameObject.Find ("Spine3")!=null){
			Spine3=GameObject.Find ("Spine3").transform;
		}else{
			Debug.Log ("Did not find the object Spine3");
		}
		
		if(GameObject.Find ("Neck")!=null){
			Neck=GameObject.Find ("Neck").transform;
		}else{
			Debug.Log ("Did not find the object Neck");
		}
		
		if(GameObject.Find ("Head")!=null){
			Head=GameObject.Find ("Head").transform;
		}else{
			Debug.Log ("Did not find the object Head");
		}
		
		if(GameObject.Find ("RightShoulder")!=null){
			RightShoulder=GameObject.Find ("RightShoulder").transform;
		}else{
			Debug.Log ("Did not find the object RightShoulder");
		}
		
		if(GameObject.Find ("RightArm")!=null){
			RightArm=GameObject.Find ("RightArm").transform;
		}else{
			Debug.Log ("Did not find the object RightArm");
		}
		
		if(GameObject.Find ("RightForeArm")!=null){
			RightForeArm=GameObject.Find ("RightForeArm").transform;
		}else{
			Debug.Log ("Did not find the object RightForeArm");
		}
		
		if(GameObject.Find ("RightHand")!=null){
			RightHand=GameObject.Find ("RightHand").transform;
		}else{
			Debug.Log ("Did not find the object RightHand");
		}
		
		if(GameObject.Find ("LeftShoulder")!=null){
			LeftShoulder=GameObject.Find ("LeftShoulder").transform;
		}else{
			Debug.Log ("Did not find the object LeftShoulder");
		}
		
		if(GameObject.Find ("LeftArm")!=null){
			LeftArm=GameObject.Find ("LeftArm").transform;
		}else{
			Debug.Log ("Did not find the object LeftArm");
		}
		
		if(GameObject.Find ("LeftForeArm")!=null){
			LeftForeArm=GameObject.Find ("LeftForeArm").transform;
		}else{
			Debug.Log ("Did not find the object LeftForeArm");
		}
		
		if(GameObject.Find ("LeftHand")!=null){
			LeftHand=GameObject.Find ("LeftHand").transform;
		}else{
			Debug.Log ("Did not find the object LeftHand");
		}
	}

	void Update(){
		if(Input.GetKeyDown (KeyCode.Space)){//按下空格开始重置游戏人物在游戏中位置
			initMove=true;
		}
	}

	/// <summary>
	/// Parses one frame and poses the skeleton; an empty string does nothing. The frame needs at
	/// least 66 tokens (indices 0 to 65). A shorter frame or a non-number token makes the array
	/// access or float.Parse throw partway, and bones set before that point keep their new values.
	/// float.Parse reads with the current culture.
	/// </summary>
	public void SkeletonTracker (string SkeletonDate, float offsetX, float offsetZ)
	{
		if(SkeletonDate !=string.Empty){		
			// Splits on every single space, so two spaces in a row yield an empty token, which
			// float.Parse rejects.
			string[] sArray = System.Text.RegularExpressions.Regex.Split(SkeletonDate," ", System.Text.RegularExpressions.RegexOptions.IgnoreCase); 
			
			if(initMove){//按下空格开始重置游戏人物在游戏中位置
				// Records where the figure would stand right now. Example: token 0 = 150 and token
				// 2 = 40 give moveX = -1.5 and moveZ = 0.4. The Root line below then yields X =
				// -1.5 + offsetX + 1.5 = offsetX and Z = offsetZ. A later token 0 of 250 gives X =
				// offsetX - 1.
				moveX=-float.Parse(sArray[0])*0.01f;
				moveZ=float.Parse(sArray[2])*0.01f;
				initMove=false;
			}
			// Tokens 0, 1 and 2 are scaled by 0.01 and X is negated. Y is neither offset nor
			// recentred.
			Root.localPosition = new Vector3(-float.Parse(sArray [0]) * 0.01f+offsetX-moveX, float.Parse(sArray [1]) * 0.01f, float.Parse(sArray [2]) * 0.01f+offsetZ-moveZ);
			// Every bone maps its group k, k+1, k+2 the same way: Euler X = token k+1, Y = -token
			// k, Z = -token k+2. For the hips, tokens 3, 4, 5 = 10, 20, 30 give (20, -10, -30).
			// The groups follow the line order below, three tokens per bone.
			Hips.localEulerAngles = new Vector3(float.Parse(sArray [4]), -float.Parse(sArray [3]), -float.Parse(sArray [5]));
			RightUpLeg.localEulerAngles = new Vector3(float.Parse(sArray [7]), -float.Parse(sArray [6]), -float.Parse(sArray [8]));
			RightLeg.localEulerAngles = new Vector3(float.Parse(sArray [10]), -float.Parse(sArray [9]), -float.Parse(sArray [11]));
			RightFoot.localEulerAngles = new Vector3(float.Parse(sArray [13]), -float.Parse(sArray [12]), -float.Parse(sArray [14]));
			LeftUpLeg.localEulerAngles = new Vector3(float.Parse(sArray [16]), -float.Parse(sArray [15]), -float.Parse(sArray [17]));
			LeftLeg.localEulerAngles = new Vector3(float.Parse(sArray [19]), -float.Parse(sArray [18]), -float.Parse(sArray [20]));
			LeftFoot.localEulerAngles = new Vector3(float.Parse(sArray [22]), -float.Parse(sArray [21]), -float.Parse(sArray [23]));
			Spine.localEulerAngles = new Vector3(float.Parse(sArray [25]), -float.Parse(sArray [24]), -float.Parse(sArray [26]));
			Spine1.localEulerAngles = new Vector3(float.Parse(sArray [28]), -float.Parse(sArray [27]), -float.Parse(sArray [29]));
			Spine2.localEulerAngles = new Vector3(float.Parse(sArray [31]), -float.Parse(sArray [30]), -float.Parse(sArray [32]));
			Spine3.localEulerAngles = new Vector3(float.Parse(sArray [34]), -float.Parse(sArray [33]), -float.Parse(sArray [35]));
			Neck.localEulerAngles = new Vector3(float.Parse(sArray [37]), -float.Parse(sArray [36]), -float.Parse(sArray [38]));
			Head.localEulerAngles = new Vector3(float.Parse(sArray [40]), -float.Parse(sArray [39]), -float.Parse(sArray [41]));
			RightShoulder.localEulerAngles = new Vector3(float.Parse(sArray [43]), -float.Parse(sArray [42]), -float.Parse(sArray [44]));
			RightArm.localEulerAngles = new Vector3(float.Parse(sArray [46]), -float.Parse(sArray [45]), -float.Parse(sArray [47]));
			RightForeArm.localEulerAngles = new Vector3(float.Parse(sArray [49]), -float.Parse(sArray [48]), -float.Parse(sArray [50]));
			RightHand.localEulerAngles = new Vector3(float.Parse(sArray [52]), -float.Parse(sArray [51]), -float.Parse(sArray [53]));
			LeftShoulder.localEulerAngles = new Vector3(float.Parse(sArray [55]), -float.Parse(sArray [54]), -float.Parse(sArray [56]));
			LeftArm.localEulerAngles = new Vector3(float.Parse(sArray [58]), -float.Parse(sArray [57]), -float.Parse(sArray [59]));
			LeftForeArm.localEulerAngles = new Vector3(float.Parse(sArray [61]), -float.Parse(sArray [60]), -float.Parse(sArray [62]));
			// LeftHand reads the last group, tokens 63 to 65; any further tokens are ignored.
			LeftHand.localEulerAngles = new Vector3(float.Parse(sArray [64]), -float.Parse(sArray [63]), -float.Parse(sArray [65]));
		}

	}
}
