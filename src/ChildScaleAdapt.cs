/*
 * Every frame, sizes this rect to its first child's size plus DeltaSize and gives the child this
 * rect's pivot. If there was no child at Start, nothing changes.
 */
using UnityEngine;

public class ChildScaleAdapt : MonoBehaviour
{
    RectTransform m_kSelfTrans;

    RectTransform m_kChildTrans;

    public Vector2 DeltaSize = new Vector2();

     void Start()
    {
        if(this.gameObject.transform.childCount > 0)
        {
            this.m_kSelfTrans = this.gameObject.GetComponent<RectTransform>();
            this.m_kChildTrans = this.gameObject.transform.GetChild(0).GetComponent<RectTransform>();

            TryRefresh();
        }
    }

    // Update is called once per frame
    void Update()
    {
        TryRefresh();
    }

    private void TryRefresh()
    {
        if (this.m_kChildTrans != null)
        {
            this.m_kChildTrans.pivot = this.m_kSelfTrans.pivot;
            this.m_kSelfTrans.sizeDelta = this.m_kChildTrans.sizeDelta + DeltaSize;
        }
    }
}
