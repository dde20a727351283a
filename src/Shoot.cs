/*
 * Turns a gesture message into an on-screen label. startShoot splits the message on spaces, reads
 * token 0 as the hand and token 1 as a code from P0 to P6, then stores the matching text in
 * GestureStr and prints it. OnGUI draws whatever GestureStr holds on every GUI pass. Start caches
 * the ReadDate component of robot in read.
 */
using UnityEngine;

public class Shoot : MonoBehaviour {

    private ReadDate read;
    private string GestureStr = string.Empty;

    public GameObject _screenPlane;
    private GameObject[] objs;
    public bool isShowALL;

    public GUISkin mySkin;

	public GameObject robot;
	// Use this for initialization
	void Start () {
		// Looks the component up by its type name; if robot has no ReadDate, read is null.
		read= (ReadDate)robot.GetComponent("ReadDate");
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// The message needs at least two tokens, or indexing sArray[1] throws. An unmatched code, or
	/// P2 to P4 with a hand other than "R" or "L", leaves the previous label in place.
	/// </summary>
	public void startShoot(string str)//show label Gesture
    {
        string[] sArray = System.Text.RegularExpressions.Regex.Split(str, " ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        // For P0 and P1, any hand other than "R" gets the left-hand label; P5 and P6 ignore token
        // 0.
        if (sArray[1].Equals("P0"))
        {
            if (sArray[0].Equals("R"))
            {
                GestureStr = "手势为：右手单击";
                print(GestureStr);
            }
            else
            {
                GestureStr = "手势为：左手单击";
                print(GestureStr);
            }
        }
        else if (sArray[1].Equals("P1"))
        {
            if (sArray[0].Equals("R"))
            {
                GestureStr = "手势为：右手连续双击";
                print(GestureStr);
            }
            else
            {
                GestureStr = "手势为：左手连续双击";
                print(GestureStr);
            }
        }
        else if (sArray[1].Equals("P5"))
        {
            GestureStr = "手势为：双手单击掌";
            print(GestureStr);
        }
        else if (sArray[1].Equals("P6"))
        {
            GestureStr = "手势为：双手连续三击掌";
            print(GestureStr);
        }
        else
        {
            string LeftOrRight = sArray[0];
            string UpDownInner = sArray[1];
            if (LeftOrRight.Equals("R") && UpDownInner.Equals("P2"))
            {
                GestureStr = "手势为：右手向上翻";
                print(GestureStr);
            }
            else if (LeftOrRight.Equals("L") && UpDownInner.Equals("P2"))
            {
                GestureStr = "手势为：左手向上翻";
                print(GestureStr);
            }
            else if (LeftOrRight.Equals("R") && UpDownInner.Equals("P3"))
            {
                GestureStr = "手势为：右手外翻";
                print(GestureStr);
            }
            else if (LeftOrRight.Equals("L") && UpDownInner.Equals("P3"))
            {
                GestureStr = "手势为：左手内翻";
                print(GestureStr);
            }
            else if (LeftOrRight.Equals("R") && UpDownInner.Equals("P4"))
            {
                GestureStr = "手势为：右手内翻";
                print(GestureStr);
            }
            else if (LeftOrRight.Equals("L") && UpDownInner.Equals("P4"))
            {
                GestureStr = "手势为：左手外翻";
                print(GestureStr);
            }
        }
    }
    void OnGUI()
    {
        // Draws into a fixed 120 by 80 rectangle at the top-left corner with the skin style named
        // "Font".
        GUI.Label(new Rect(0, 0, 120, 80), GestureStr, mySkin.GetStyle("Font"));
    }
}
