/*
 * Tracks floor progress. Start resets Floor's change of time, then waits on the clear count first
 * to open the stairs or spawn a boss and later to lock the floor. ChangeTime turns the clock hands
 * and rotates room field effects in one call. Tester reads the three flags to allow movement.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using RogueSystem;
using BattleSystem;

public class FloorManager : MonoBehaviour
{
    bool _isHandsChangable = true;
    bool _isOpenedStairs; //階段が出現したらtrueに
    bool _isAppearedBoss; //ボスが出現したらtrueに
    public bool isHandsChangable{get{return _isHandsChangable;}}
    public bool isOpenedStairs{get{return _isOpenedStairs;}}
    public bool isAppearedBoss{get{return _isAppearedBoss;}}

    ClockHandler clockHandler;
    RoomManager roomManager;
    [SerializeField] BattleSetting battleSetting;

    [SerializeField] RequiredClrNumrange[] requiredClrNumranges =
        {new RequiredClrNumrange(3, 7)}; //max ~ minの間にOpenStairs, ごえはForceToProceed

    //coefOfChgs : 毎ターン, 特定の条件下のターンで, 時間変化に変動が入る時(ForceToProceedを除く) のそれぞれの時の, 時間が変化する値
    [SerializeField] int[] coefOfChgs = {1, 2, 3, 1};
    [SerializeField] int[] bossFloor = {3, 6, 9}; //ボスフロア

    IEnumerator Start()
    {
        clockHandler = GameObject.Find("ClockHandler").GetComponent<ClockHandler>();
        roomManager = GameObject.Find("RoomManager").GetComponent<RoomManager>();
        Floor.SetChangeOfTime(0);

        //一定数の部屋をクリアすると階段が出現
        //max以上クリアしていると強制的に次の階へ
        yield return new WaitUntil(() => Floor.GetClearCount() > requiredClrNumranges[0].min);
        if(bossFloor.Contains(Floor.GetFloorNumber())) { AppearBoss(); }
        else { OpenStairs(); }

        yield return new WaitUntil(() => Floor.GetClearCount() > requiredClrNumranges[0].max);
        ForceToProceed();
    }

    //クロックハンドを回転させながらFieldEffectを変更
    //毎ターン1か, その時間の数だけFieldEffectが変更される
    public void ChangeTime(int timeDir)
    {
        Floor.SetChangeOfTime(Floor.GetChangeOfTime() + timeDir);
        clockHandler.MoveClockHands(timeDir, coefOfChgs);
        // coefOfChgs[3] is the step by which room field effects rotate. ChangeRoom handles only a
        // timeDir of 1 or -1.
        roomManager.ChangeRoom(timeDir, coefOfChgs[3]);
    }

    //階段出現, OpenStairs()にフラグtrue
    void OpenStairs()
    {
        Debug.Log("階段が出現");
        _isOpenedStairs = true;
    }

    void AppearBoss()
    {
        Debug.Log("ボスが出現");

        //ボス設定
        Team enemies = new Team();
        // The boss replaces whatever team BattleSetting held.
        enemies.addMember(MonsterList.GetRandomEnemy(Rarity.Boss));
        battleSetting.enemies = enemies;

        _isAppearedBoss = true;
    }

    //次の部屋に進むのを強制 ※OpenStairs()とはフラグが違う!!
    void ForceToProceed()
    {
        // A null room list makes RoomManager generate a fresh set the next time it starts, and
        // Tester lets no room be entered while it is null. Clearing the flag stops Tester's
        // ChangeTime calls.
        Debug.Log("強制移動");

        //時間を止める
        Floor.SetRoomEvents(null);
        _isHandsChangable = false;
    }

}

[System.Serializable]
class RequiredClrNumrange
{
    public int min;
    public int max;
    public RequiredClrNumrange(int min, int max)
    {
        this.min = min;
        this.max = max;
    }
}
