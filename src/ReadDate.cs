/*
 * Poses a humanoid skeleton from one space-separated text frame laid out in six-token blocks, with
 * the bone transforms assigned in the Inspector because Start looks nothing up. SkeletonTracker
 * drops frames that start with a space or a '|'. It places Root and the hips from block 1 and
 * hands blocks 2 to 21 to AnimotionTracker for the remaining bones. Update arms a flag on Space,
 * and the next frame uses it to store the current horizontal position in moveX and moveZ for
 * recentring.
 */
using UnityEngine;

public class ReadDate : MonoBehaviour {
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
    private string[] lineStr;
    public float moveX;
    public float moveZ;
    private bool initMove = false;
    /// <summary>
    /// Tokens per block. Block n starts at token 6n, so block 1 covers tokens 6 to 11 and block 21
    /// ends at token 131; tokens 0 to 5 are never read.
    /// </summary>
    private int blockWidth = 6;
    void Start() {

    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Space))
        {//按下空格开始重置游戏人物在游戏中位置
            initMove = true;
        }
    }

    public void SkeletonTracker(string SkeletonDate, float offsetX, float offsetZ)
    {
        if (SkeletonDate != string.Empty)
        {

            int outInt = SkeletonDate.IndexOf(" ");

            // A frame that starts with a space is dropped.
            if (outInt == 0)
            {
                return;
            }
            // A frame starting with '|' is dropped as well.
            outInt = SkeletonDate.IndexOf("|");
            if (outInt == 0)
            {
                return;
            }
            string[] sArray = System.Text.RegularExpressions.Regex.Split(SkeletonDate, " ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            
            if (initMove)
            {//按下空格开始重置游戏人物在游戏中位置
                // Captures the block-1 position, scaled by 0.01 with X negated, so the Root line
                // below puts the figure at offsetX and offsetZ for this frame.
                moveX = -float.Parse(sArray[blockWidth]) * 0.01f;
                moveZ = float.Parse(sArray[blockWidth+2]) * 0.01f;
                initMove = false;
            }
            // Y gets a fixed 0.08 lift after scaling, while X and Z are shifted by the offsets and
            // recentred. Example: token 7 = 90 gives Y = 0.9 + 0.08 = 0.98.
            Root.localPosition = new Vector3(-float.Parse(sArray[blockWidth]) * 0.01f + offsetX - moveX, float.Parse(sArray[blockWidth+1]) * 0.01f+0.08f, float.Parse(sArray[blockWidth+2]) * 0.01f + offsetZ - moveZ);
            Hips.localEulerAngles = new Vector3(float.Parse(sArray[blockWidth+4]), -float.Parse(sArray[blockWidth + 3]), -float.Parse(sArray[blockWidth+5]));

            // The third argument is the block number. Only a block's position in the frame
            // identifies its bone, so this order must match the frame layout.
            AnimotionTracker(sArray, RightUpLeg, 2);
            AnimotionTracker(sArray, RightLeg, 3);
            AnimotionTracker(sArray, RightFoot, 4);
            AnimotionTracker(sArray, LeftUpLeg, 5);
            AnimotionTracker(sArray, LeftLeg, 6);
            AnimotionTracker(sArray, LeftFoot, 7);
            AnimotionTracker(sArray, Spine, 8);
            AnimotionTracker(sArray, Spine1, 9);
            AnimotionTracker(sArray, Spine2, 10);
            AnimotionTracker(sArray, Spine3, 11);
            AnimotionTracker(sArray, Neck, 12);
            AnimotionTracker(sArray, Head, 13);
            AnimotionTracker(sArray, RightShoulder, 14);
            AnimotionTracker(sArray, RightArm, 15);
            AnimotionTracker(sArray, RightForeArm, 16);
            AnimotionTracker(sArray, RightHand, 17);
            AnimotionTracker(sArray, LeftShoulder, 18);
            AnimotionTracker(sArray, LeftArm, 19);
            AnimotionTracker(sArray, LeftForeArm, 20);
            AnimotionTracker(sArray, LeftHand, 21);
        }


    }
    /// <summary>
    /// Reads three angles from block `index` using the same axis swap and sign flips as the hips.
    /// </summary>
    private void AnimotionTracker(string[] sArray, Transform transform,int index)
    {
        // Block 2 example: tokens 15, 16, 17 = 5, 45, -10 give Euler (45, -5, 10). A frame with
        // fewer than 132 tokens throws IndexOutOfRangeException at the first missing block.
        transform.localEulerAngles = new Vector3(float.Parse(sArray[blockWidth * index + 4]), -float.Parse(sArray[blockWidth * index + 3]), -float.Parse(sArray[blockWidth * index + 5]));

    }
}
