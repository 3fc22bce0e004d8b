/*
 * Serialized list of edge weights whose EdgeCount is 0 when the list is unset. RefreshWeights caps
 * four values at 1 and writes them to the first four entries, so the list must already hold at
 * least four.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PolygonImageEdge
{
    public int EdgeCount
    {
        get
        {
            if (m_Weights == null)
            {
                return 0;
            }
            return m_Weights.Count;
        }
    }

    public List<float> Weights { get { return m_Weights; } }

    [SerializeField]
    List<float> m_Weights;

    public void RefreshWeights(float a, float b, float c, float d)
    {
        m_Weights[0] = Mathf.Min(1f, a);
        m_Weights[1] = Mathf.Min(1f, b);
        m_Weights[2] = Mathf.Min(1f, c);
        m_Weights[3] = Mathf.Min(1f, d);
    }
}
