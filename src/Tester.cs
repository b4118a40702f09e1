using UnityEngine;
using UnityEngine.SceneManagement;
using RogueSystem;

/// <summary>
/// Inspector-driven debug controls for turning the clock, entering rooms and moving to the next
/// floor.
/// </summary>
public class Tester : MonoBehaviour
{
    [SerializeField] bool isFirst;
    //enterButtonsは必ずFalseを維持すること. Trueにするのはinspectorのみ
    [SerializeField] bool[] enterButtons = new bool[12];
    /// <summary>
    /// The slider shows the target clock position; Update turns one step a frame toward it.
    /// </summary>
    [SerializeField] [Range(-1, 1)] int clockSwitch;
    int clockPosition;
    [SerializeField] bool nextFloorButton;
    [SerializeField] bool bossEncountButton;

    FloorManager floorManager;

    void Awake()
    {
        floorManager = GameObject.Find("FloorManager")?.GetComponent<FloorManager>();

        // Creates Floor state only when flagged first and no FloorManager is present.
        if(isFirst && floorManager is null)
        {
            new Floor();
        }
    }

    void Update()
    {
        //デバッグ用
        if(floorManager?.isHandsChangable == true && clockSwitch != clockPosition)
        {
            // One step a frame: ChangeRoom shifts only by ±1.
            int dir = System.Math.Sign(clockSwitch - clockPosition);
            floorManager.ChangeTime(dir);
            clockPosition += dir;
        }

        for(int i = 0; i < enterButtons.Length; i++)
        {
            // Cleared rooms (null events) and closed floors (no list) cannot be entered.
            if(Floor.GetRoomEvents()?[i] != null && enterButtons[i])
            {
                Floor.SetPlayingRoom(i);
                SceneManager.LoadScene("room");
            }
        }

        if(floorManager?.isOpenedStairs == true && nextFloorButton)
        {
            Floor.ClimbNewFloor();
            SceneManager.LoadScene("rogue");
        }

        //階段出現 同様に他に入る
        if(floorManager?.isAppearedBoss == true && bossEncountButton)
        {
            // The boss button also just climbs a floor here; no battle scene is loaded.
            Floor.ClimbNewFloor();
            SceneManager.LoadScene("rogue");
        }
    }

    
}
