/*
 * Draws a quadratic Bezier curve on the attached LineRenderer from the local origin to EndObject's
 * local position, bowed sideways by a control point. OnEnable caches the renderer, optionally
 * snaps the end back to the origin and builds the curve. Update rebuilds it through Refresh only
 * when the end has moved since the last build.
 */
using UnityEngine;

public class CustomLineRender : MonoBehaviour
{
    public bool Reset = true;
    public GameObject EndObject;
    public int PointCount = 10;
    public float Offset1 = 0.5f;
    public float Offset2 = 0.5f;
    private LineRenderer m_kLineRender;
    private Vector3 m_kEnd;

    void OnEnable()
    {
        if (m_kLineRender is null)
        {
            m_kLineRender = gameObject.GetComponent<LineRenderer>();
        }

        if (Reset)
        {
            EndObject.transform.localPosition = Vector3.zero;
        }

        Refresh();
    }

    /// <summary>
    /// Returns a vector perpendicular to dir in the XY plane, with the same length and a
    /// non-negative y. Example: (3,4,0) swaps to (4,3,0) and becomes (-4,3,0), while (-3,4,0) swaps
    /// to (4,-3,0) and becomes (4,3,0).
    /// </summary>
    public static Vector3 GetVerticalDir(Vector3 dir)
    {
        Vector3 v = new Vector3(dir.y, dir.x, dir.z);
        if (v.y >= 0)
        {
            v.x = -v.x;
        }
        else
        {
            v.y = -v.y;
        }
        return v;
    }

    private void Refresh()
    {
        m_kEnd = EndObject.transform.localPosition;
        var yDir = GetVerticalDir(m_kEnd);

        // The bulge grows with horizontal distance up to 750 units. Example: Offset2 0.5 and x
        // 1000 give 0.5*750/1000 = 0.375 of the perpendicular.
        float offset = Offset2 * Mathf.Min(Mathf.Abs(m_kEnd.x), 750f) / 1000;

        Vector3 P1 = m_kEnd * Offset1 + yDir * offset;

        Vector3[] path = BezierUtils.GetBeizerList(Vector3.zero, P1, m_kEnd, PointCount);

        m_kLineRender.positionCount = PointCount + 1;
        for (int i = 0; i < PointCount + 1; i++)
        {
            m_kLineRender.SetPosition(i, path[i]);
        }
    }

    private void Update()
    {
        if (m_kEnd != EndObject.transform.localPosition)
        {
            Refresh();
        }
    }

    public class BezierUtils
    {
        public static Vector3[] GetBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
        {
            Vector3[] path = new Vector3[segmentNum + 1];
            path[0] = startPoint;
            for (int i = 1; i <= segmentNum; i++)
            {
                Vector3 point = CalculateQuadraticBezierPoint(i * 1.0f / segmentNum, startPoint, controlPoint, endPoint);
                path[i] = point;
            }
            return path;
        }

        static Vector3 CalculateQuadraticBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
        {
            float u = 1 - t;
            float tt = t * t;

            return u * u * p0 + 2 * u * t * p1 + tt * p2;
        }
    }
}
