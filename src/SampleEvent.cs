/*
 * Clears the current room from the inspector. Once EventManager has built the event, setting
 * clearEvent marks the event cleared, stores it in Floor at the playing room, and reloads the
 * rogue scene, where RoomManager empties that room and counts the clear.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using RogueSystem;

public class SampleEvent : MonoBehaviour
{
    [SerializeField] bool clearEvent;

    EventManager eventManager;
    bool isGenerated;

    IEnumerator Start()
    {
        clearEvent = false;
        eventManager = transform.parent.GetComponent<EventManager>();

        yield return new WaitUntil(() => eventManager.isGeneratedEvent);
        isGenerated = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(clearEvent && isGenerated)
        {
            RoomEvent roomEvent = eventManager.roomEvent;
            roomEvent.isCleared = true;
            Floor.SetRoomEvent(Floor.GetPlayingRoom(), roomEvent);
            SceneManager.LoadScene("rogue");
        }
    }
}
