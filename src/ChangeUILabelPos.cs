/*
 * Each frame, keeps this UI object over a 3D target by mapping the target through the main
 * camera's viewport into the UI camera's world space. It then floors local x and y to whole units
 * and zeroes z.
 */
using UnityEngine;

public class ChangeUILabelPos : MonoBehaviour {

    public Transform mTarget;
    public Camera mMainCamera;
    public Camera mUICamera;

    void  Update()
    {
	    Vector3 pos = mMainCamera.WorldToViewportPoint(mTarget.position);

	    transform.position = mUICamera.ViewportToWorldPoint(pos);

	    pos = transform.localPosition;
	    pos.x = Mathf.FloorToInt(pos.x);
	    pos.y = Mathf.FloorToInt(pos.y);
	    pos.z = 0f;

	    transform.localPosition = pos;
    }
}
