/*
 * Holds inspector references to stack panels, an achievement template and a backlog of
 * UIAchievement entries; Start does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievenmentStack : MonoBehaviour
{

    public RectTransform[] StackPanels;

    public GameObject AchievementTemplate;

    public List<UIAchievement> BackLog = new List<UIAchievement>();

    void Start()
    {
    }

  
}
