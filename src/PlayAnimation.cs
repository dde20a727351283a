/*
 * On start, places the label and runs a coroutine that spawns each prefab in AnimationObjs in turn
 * at a fixed pose. The label shows the matching AnimationName while each prefab lives for its
 * AnimationTime. The arrays are read by the same index, so AnimationName, AnimationTime and
 * WaitTime need at least as many entries as AnimationObjs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayAnimation : MonoBehaviour
{
    public GameObject[] AnimationObjs;
    public float[] AnimationTime;
    public float[] WaitTime;
    public Vector3 AnimationPos;
    public Vector3 AnimationRot;
    public string[] AnimationName;
    public Vector3 LabelPos;

    public UILabel AnimationLabel;
    private GameObject TempObj;

    void Start()
    {
        AnimationLabel.transform.localPosition = LabelPos;
        StartCoroutine(PlayInTurn());
    }

    IEnumerator PlayInTurn()
    {
        int i = 0;
        while (i < AnimationObjs.Length)
        {
            // Between shows, the previous object is destroyed and the label is cleared for
            // WaitTime[i]. WaitTime[0] is never read, because nothing exists yet on the first
            // pass. Example with three objects: show 0 for T0, gap W1, show 1 for T1, gap W2, show
            // 2 for T2, then clear.
            if (TempObj != null)
            {
                Destroy(TempObj);
                AnimationLabel.text = string.Empty;
                yield return new WaitForSeconds(WaitTime[i]);
            }
            AnimationLabel.text = AnimationName[i];
            // A null entry yields null, so its name still shows for its time, but the gap before
            // the next entry is skipped.
            TempObj = InstanceObj(AnimationObjs[i]);
            yield return new WaitForSeconds(AnimationTime[i]);
            i++;
        }
        if (TempObj != null)
        {
            Destroy(TempObj);
            AnimationLabel.text = string.Empty;
        }
    }

    GameObject InstanceObj(UnityEngine.Object _Obj)
    {
        if (_Obj != null)
        {
            GameObject _Temp = Instantiate(_Obj) as GameObject;
            _Temp.transform.position = AnimationPos;
            _Temp.transform.eulerAngles = AnimationRot;
            // Scale is reset to one, whatever the prefab's own scale.
            _Temp.transform.localScale = Vector3.one;
            return _Temp;
        }
        return null;
    }
}
