using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GraphicRaycasterCtr : MonoBehaviour
{
    GraphicRaycaster m_Raycaster;//获取画布上的射线检测器
    PointerEventData m_PointerEventData;//事件
    EventSystem m_EventSystem;


    public static UnityAction ActiveMagicBallAndNextStep;
    public static UnityAction ActiveSpellAndNextStep;

    // Use this for initialization
    void Start()
    {
        m_Raycaster = GetComponent<GraphicRaycaster>();
        //Fetch the Event System from this GameObject
        m_EventSystem = GetComponent<EventSystem>();

    }

    // Update is called once per frame
    void Update()
    {

        // Only one click per frame is handled, and only while the tutorial accepts full-screen
        // clicks.
        if (Input.GetKeyDown(KeyCode.Mouse0) && TutorialManager.FullScreenClickResponse) //只有教程开启并且是响应区域才处理
        {
            int tutorial = PlayerPrefs.GetInt("Tutorial");
            // Tutorial step 7 waits for a tap on the magic ball skill, step 9 for the spell skill.
            if (tutorial == 7)
            {
                //Set up the new Pointer Event
                m_PointerEventData = new PointerEventData(m_EventSystem);
                //Set the Pointer Event Position to that of the mouse
                m_PointerEventData.position = Input.mousePosition;

                //Create a list of Raycast Results
                List<RaycastResult> results = new List<RaycastResult>();

                //Raycast using the Graphics Raycaster and mouse click position
                m_Raycaster.Raycast(m_PointerEventData, results);
                GameUITool.Log(results.Count.ToString());
                //For every result returned, output the name of the GameObject on the Canvas hit by the Ray
                foreach (RaycastResult result in results)
                {
                    GameUITool.Log(result.gameObject.tag);
                    if (result.gameObject.tag == "MagicBallSkill")
                    {
                        GameUITool.Log("点击中了魔法球技能" + result.gameObject.name);
                        if (ActiveMagicBallAndNextStep != null)
                        {
                            ActiveMagicBallAndNextStep();
                            // Cleared after firing so the step advances only once per assigned
                            // callback.
                            ActiveMagicBallAndNextStep = null;
                        }
                    }
                }
            }

            if (tutorial == 9)
            {
                //Set up the new Pointer Event
                m_PointerEventData = new PointerEventData(m_EventSystem);
                //Set the Pointer Event Position to that of the mouse
                m_PointerEventData.position = Input.mousePosition;

                //Create a list of Raycast Results
                List<RaycastResult> results = new List<RaycastResult>();

                //Raycast using the Graphics Raycaster and mouse click position
                m_Raycaster.Raycast(m_PointerEventData, results);
                GameUITool.Log(results.Count.ToString());
                //For every result returned, output the name of the GameObject on the Canvas hit by the Ray
                foreach (RaycastResult result in results)
                {
                    GameUITool.Log(result.gameObject.tag);
                    if (result.gameObject.tag == "SpellSkill")
                    {
                        GameUITool.Log("点击中了魔咒技能" + result.gameObject.name);
                        if (ActiveSpellAndNextStep != null)
                        {
                            ActiveSpellAndNextStep();
                            // Cleared so a second tap does not advance the tutorial twice.
                            ActiveSpellAndNextStep = null;
                        }
                    }
                }
            }
        }
    }
}
