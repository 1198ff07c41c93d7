using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Segmented level bar. Only the first maxLevel segments show; those below level are lit.
/// </summary>
public class SimpleBar : MonoBehaviour
{
    public int level;
    public int maxLevel;
    public List<Image> segments;
    public Image fill;
    public Color activeColor = Color.yellow;
    public Color inactiveColor = Color.grey;

    void Update()
    {
        for (int i = 0; i < segments.Count; i++)
        {
            segments[i].gameObject.SetActive(i < maxLevel);
            segments[i].color = i < level ? activeColor : inactiveColor;
        }
        fill.fillAmount = (float)level / maxLevel;
    }
}
