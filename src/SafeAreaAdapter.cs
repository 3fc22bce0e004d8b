/*
 * Insets this RectTransform left and right once, at Start, converting screen pixels to canvas
 * units. It uses either the screen's safe area or a fixed m_kScale, and it always sets the top and
 * bottom offsets to zero.
 */
using UnityEngine;

public static class SafeAreaAdapter_Event
{
    public static string ChangeSetting = "ChangeSetting";
}


public class SafeAreaAdapter : MonoBehaviour
{
    public bool IsAutoAdapte = true;
    public float m_kScale;
    RectTransform rectTrans;

    void Start()
    {
        rectTrans = gameObject.GetComponent<RectTransform>();
        RefreshParams();
    }

    void Update()
    {
    }

    private void RefreshParams()
    {
        if (IsAutoAdapte)
        {
            float left = Screen.safeArea.xMin;
            float bottom = Screen.safeArea.yMin;
            float right = -Screen.width + Screen.safeArea.xMax;
            float top = -Screen.height + Screen.safeArea.yMax;
            // Uses the larger of the left and right insets on both sides so the rect stays
            // centred. Example: a safe area from 44 to 2400 on a 2436-wide screen gives 44 and 36,
            // so both sides become 44.
            right = -(left = Mathf.Max(Mathf.Abs(left), Mathf.Abs(right)));
            float scale = CameraAdaper.CANVAS_STANDARD_HEIGHT / Screen.height;
            bottom = top = 0;
            rectTrans.offsetMin = new Vector2(left * scale, bottom * scale);
            rectTrans.offsetMax = new Vector2(right * scale, top * scale);
        }
        else
        {
            float scale = CameraAdaper.CANVAS_STANDARD_HEIGHT / Screen.height;
            float bottom = 0;
            float top = 0;
            rectTrans.offsetMin = new Vector2(m_kScale * scale, bottom * scale);
            rectTrans.offsetMax = new Vector2(-m_kScale * scale, top * scale);
        }
    }
}
