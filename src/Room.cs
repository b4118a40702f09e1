/*
 * Logs a preview of one room's event and refreshes it each time Floor's change of time moves. The
 * Room waits until its parent RoomManager has filled Floor, then loops forever: it reads the event
 * at roomNumber, logs it by type, and waits for a new change of time. The era rules match
 * EventManager, except that where EventManager flips a coin at ±1, the preview lists both possible
 * results.
 */
using System.Collections;
using UnityEngine;
using RogueSystem;


public class Room : MonoBehaviour
{
    [SerializeField] int roomNumber;
    [SerializeField] RoomEvent roomEvent;
    RoomManager roomManager;

    IEnumerator Start()
    {
        roomManager = transform.parent.GetComponent<RoomManager>();
        yield return new WaitUntil(() => roomManager.isRoomsGenerated);

        //時間が変化するたびにRoom.cs上でのイベント表記を変更
        while(true)
        {
            SetRoomEvent();

            int changeOfTime = Floor.GetChangeOfTime();
            // WaitUntil checks the captured value every frame, so any change in either direction
            // wakes the loop once.
            yield return new WaitUntil(() => Floor.GetChangeOfTime() != changeOfTime);
        }
    }

    void SetRoomEvent()
    {
        roomEvent = Floor.GetRoomEvent(roomNumber);
        // eventType is an int, so roomEvent?.eventType is an int?, and a cleared room's null event
        // reaches the null case.
        switch(roomEvent?.eventType)
        {
            case (int)RoomEventType.Monster : SetMonsterEvent(); break;
            case (int)RoomEventType.RareMonster : SetRareMonsterEvent(); break;
            case (int)RoomEventType.Item : SetItemEvent(); break;
            case (int)RoomEventType.Skill : SetSkillEvent(); break;
            case (int)RoomEventType.Shop : SetShopEvent(); break;
            case null : SetNullEvent(); break;
        }
    }

    void SetNullEvent()
    {
        Debug.Log(roomNumber + " : 攻略済み");
    }

    void SetMonsterEvent()
    {
        //モンスターイベント
        var monsters = new System.Collections.Generic.List<MonsterData>();
        monsters.Add(MonsterList.GetEnemy(Period.Present)[roomEvent.eventSerial]);

        //時間によって現在のみか、過去、未来にもなるか のイベント
        switch(roomEvent.period + Floor.GetChangeOfTime())
        {
            case -2 :
                monsters[0] = monsters[0].GetPast();
                break;
            case -1 :
                monsters.Add(monsters[0].GetPast());
                break;
            case 1 :
                monsters.Add(monsters[0].GetFuture());
                break;
            case 2 :
                monsters[0] = monsters[0].GetFuture();
                break;
        }
        
        //モンスターイベント(現在、未来、過去のいずれか or すべて)
        var log = null as string;
        // log starts as null, which string concatenation treats as empty. The null-conditional
        // makes a null entry log an empty name instead of throwing.
        foreach(var monster in monsters)
        {
            log += monster?.name + " : ";
        }
        Debug.Log(roomNumber + " : モンスターイベント : " + log + roomEvent.fieldEffectData.name);
    }

    void SetRareMonsterEvent()
    {
        //レアモンイベント
        Debug.Log(roomNumber + " : レアモンスターイベント : " + roomEvent.fieldEffectData.name);
    }

    void SetItemEvent()
    {
        //アイテムイベント
        var items = new System.Collections.Generic.List<ItemData>();
        items.Add(ItemList.GetItem(Period.Present)[roomEvent.eventSerial]);

        ///MonsterListの時間と同様
        switch(roomEvent.period + Floor.GetChangeOfTime())
        {
            case -2 :
                items[0] = items[0].GetPast();
                break;
            case -1 :
                items.Add(items[0].GetPast());
                break;
            case 1 :
                items.Add(items[0].GetFuture());
                break;
            case 2 :
                items[0] = items[0].GetFuture();
                break;
        }

        //アイテムイベント
        var log = null as string;
        foreach(var item in items)
        {
            log += ":" + item?.name;
        }
        Debug.Log(roomNumber + " : アイテムイベント" + log);
    }

    /// <summary>
    /// Uses the same parity test as EventManager.SetSkillEvent, so the preview names the book kind
    /// the room will give.
    /// </summary>
    void SetSkillEvent()
    {
        //スキルイベント
        if((roomEvent.eventSerial + Floor.GetChangeOfTime()) % 2 == 0) //技
        {
            Debug.Log(roomNumber + " : スキルイベント（技）");
        }
        else //魔法
        {
            Debug.Log(roomNumber + " : スキルイベント（魔法）");
        }
    }

    void SetShopEvent()
    {
        Debug.Log(roomNumber + " : ショップイベント");
    }
    
}
