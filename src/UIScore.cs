using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIScore : MonoBehaviour
{
    private Text m_text;
    private float m_score;

    public void Init()
    {
        m_text = GetComponent<Text>();
        SetScore(0f, true);
    }

    /// <summary>
    /// The text is written again only when the value changed, unless forced.
    /// </summary>
    public void SetScore(float value, bool force)
    {
        if (force || value != m_score)
        {
            m_score = value;
            m_text.text = value.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
