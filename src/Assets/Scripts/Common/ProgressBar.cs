/*
 * Shows progress by scaling m_Fill on x, so 0.5 makes it half its unscaled width; the value is not
 * clamped.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public Transform m_Fill;

    float m_Progress;

    public float progress
    {
        get { return m_Progress; }
        set
        {
            m_Progress = value;
            m_Fill.localScale = new Vector3(value, 1f, 1f);
        }
    }
}
