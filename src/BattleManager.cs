/*
 * Runs a turn-based battle scene: on the first frame it builds the actors, plays the intro, then
 * loops rounds until a loss, a win or five ChuState states loads the Title scene. Each round,
 * enemies choose actions with their SP and the player chooses actions through the menu while SP
 * lasts. Every chosen Task goes on a new Timeline, stamped with the SP its user held when
 * choosing. The tasks then run in turn; a clash at the same time may cancel one side. State hooks
 * on active actors run at fixed points through ExecState, and SP is restored before the next
 * round.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleView;
using BattleSystem;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using System.Linq;
using static System.Net.Mime.MediaTypeNames;
using UnityEngine.SceneManagement;

/// <summary>
/// Has no behaviour: both Unity callbacks are empty.
/// </summary>
public class AniamtionList : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

internal class BattleManager : MonoBehaviour
{
    private bool init = true;
    private Team players;
    private Team enemies;
    private UISelectAction actionSelectorView;
    private BGM bgm;
    private EffectView effectView;
    private AllActorsView actorsView;
    private SentoKaiseki sentokaiseki;
    private TimelineView timelineView;
    private SPView SPView; //SP画面
    private LogView logView; //効果ログの表示
    private DamageView damageView;
    private HealView healView;
    private FEView feView;
    [SerializeField]
    private UISelectTarget targetView;
    private FieldEffectData FEdata;
    [SerializeField]
    private BattleSetting setting;
    /// <summary>
    /// Replaced at the start of each round; ExecState builds its StateArgs from this field, so it
    /// must be set before any state hook runs.
    /// </summary>
    private Timeline timeline;

    public void Start()
    {
        // Each lookup needs an object with exactly this name or path in the scene.
        actionSelectorView = GameObject.Find("SelectAction").GetComponent<UISelectAction>();
        bgm = GameObject.Find("BGM").GetComponent<BGM>();
        effectView = GameObject.Find("3D").GetComponent<EffectView>();
        actorsView = GameObject.Find("3D").GetComponent<AllActorsView>();
        SPView = GameObject.Find("SP").GetComponent<SPView>(); //SP UIの表示
        logView = GameObject.Find("Log").GetComponent<LogView>(); //効果ログの表示
        damageView = GameObject.Find("Damage").GetComponent<DamageView>();
        healView = GameObject.Find("Heal").GetComponent<HealView>();
        timelineView = GameObject.Find("UI/Timeline").GetComponent<TimelineView>();
        sentokaiseki = gameObject.GetComponent<SentoKaiseki>();
        feView = GameObject.Find("UI/FE").GetComponent<FEView>();
        setting.test();

        players = setting.players;
        enemies = setting.enemies;
        FEdata = setting.FEdata;
    }

    public async void Update()
    {
        if (init)
        {
            // Cleared before awaiting, because Update keeps being called every frame while
            // StartBattle is still running; without this a new battle would start each frame.
            init = false;
            await StartBattle();
        }
    }

    private async UniTask StartBattle()
    {
        //player取得
        Player player = (Player)players.GetActiveMember()[0];
        //3Dモデルを全て呼び出し
        actorsView.CreateActorsView(player, enemies);
        //解析画面演出
        await sentokaiseki.KaisekiStart();
        //BGMをBattleに変更
        bgm.SetBGM(player);

        COM com = new COM();
        while(true) //ずっと
        {
            logView.Reset();
            //タイムラインのリセット
            timeline = new Timeline();
            //フィールド効果のセットと初期化
            timeline.fe = new FieldEffect(FEdata);

            feView.Show(timeline);

            targetView.SetEnemies(enemies);
            actorsView.Show();
            timelineView.ResetPosition();

            //敵全ての行動選択
            foreach(Enemy enemy in enemies.GetActiveMember())
            {
                // Each enemy keeps choosing until its SP drops below GetMinSp's value. Example:
                // with SP 10 and no pending penalty, a cost-3 action gives a task at time 10 and
                // leaves SP 7, so the next choice is stamped 7.
                int enemyMinSp = enemy.skills.GetMinSp(); //minSp
                while (enemy.battleStatus.Sp >= enemyMinSp)
                {
                    enemy.skills.ResetAdditionalCost();
                    //敵AIの選択
                    Task selectedAction = new Task((await com.SelectAction(enemy, players, enemies)).action, enemy, player, enemies, players);
                    Debug.Log(string.Format("{0} HP:{1} SP:{2} {3}", enemy.name, enemy.battleStatus.Hp, enemy.battleStatus.Sp, selectedAction.action.name));
                    // The time is the SP held before paying, so each later choice by the same
                    // actor gets a smaller time.
                    selectedAction.time = enemy.battleStatus.Sp;
                    //コピーを追加（予約中の行動）
                    timeline.AddTask(selectedAction);

                    // Pays this action's cost plus the penalty left by the previous action, then
                    // stores this action's penalty for the next one to pay.
                    enemy.battleStatus.Sp -= selectedAction.action.cost + enemy.battleStatus.costPenalty;
                    enemy.battleStatus.costPenalty = selectedAction.action.costPenalty;
                }
            }

            actionSelectorView.hide(false);
            timelineView.locked = false;
            Debug.Log(string.Format("行動選択 {0}", player.battleStatus.Sp));
            // 行動選択時のステートの効力発動がここ
            await ExecState((state, args) => 
                state.OnSelectAction(args));

            int minSp = player.skills.GetMinSp();
            await timelineView.ResetAsync(player, timeline, player.vision); //有効範囲表示
            SPView.SetSpUI(player.battleStatus.Sp);

            // The pending penalty is paid with the next action, as the menu counts it.
            while (player.battleStatus.Sp >= minSp + player.battleStatus.costPenalty) //sp残量がスキル最小値以上なら
            {
                // Example: SP 6, GetMinSp 2 and pending penalty 1 allow another choice since 6 >=
                // 3; a cost-4 action then leaves 6 - 4 - 1 = 1 SP.
                player.skills.ResetAdditionalCost();
                //プレイヤーの選択

                Action result = await actionSelectorView.SelectAction(player, enemies);

                Actor target;
                // Only Enemy-type actions ask the player for a target; Self uses the player, and
                // every other type gets a null target.
                switch (result.targetType)
                {
                    //自分なら自動で対象を取得
                    case TargetType.Self:
                        target = player;
                        break;
                    case TargetType.Enemy:
                        target = await targetView.SelectTarget();
                        break;
                    case TargetType.AllFriends:
                        target = null;
                        break;
                    case TargetType.AllEnemies:
                        target = null;
                        break;
                    default:
                        target = null;
                        break;

                }
                // Item uses are counted down when chosen, not when executed, and at zero the item
                // is removed from the player's items.
                if (result.type == ActionType.Item)
                {
                    Item item = result as Item;
                    item.limit--;
                    Debug.Log(string.Format("残り{0}回",item.limit));
                    if (item.limit == 0)
                    {
                        player.items.remAction(item);
                    }
                }
                //選択結果を追加
                Task selectedAction = new Task(result, player, target, players, enemies);
                Debug.Log(string.Format("{0} {1}: {2}", player.name, player.battleStatus.Sp, selectedAction.action.name));
                selectedAction.time = player.battleStatus.Sp;
                //タスクに追加
                int id = timeline.AddTask(selectedAction);

                //タスクリストに登録
                timelineView.EndPredict();
                await timelineView.Insert(selectedAction,id, false, true);

                // 駒草ひつじのごめんねダンスは消費SPを3として扱う
                if(selectedAction.action.name == "ごめんねダンス" && player.name == "駒草ひつじ")
                {
                    player.battleStatus.Sp -= 3 + player.battleStatus.costPenalty;
                }
                else
                {
                    player.battleStatus.Sp -=  selectedAction.action.cost + player.battleStatus.costPenalty;
                }
                
                player.battleStatus.costPenalty = selectedAction.action.costPenalty;
                SPView.SetSpUI(player.battleStatus.Sp);
            }

            actionSelectorView.hide(true);

            await logView.Show("時間が動き出す！");

            // Copied to an array so the beforeExec hooks run over the tasks present now, even if a
            // hook changes timeline.tasks.
            Task[] preTaskList = timeline.tasks.ToArray();

            for (int i = 0; i < preTaskList.Length; i++)
            {
                Task task = preTaskList[i];
                ActionArgs args = new ActionArgs(task, timeline, logView, timelineView, effectView, damageView, healView);
                await task.action.beforeExec(args);
            }

            //タスク実行中はタイムラインに触れないように
            //入力(移動)ロック
            timelineView.locked = true;
            // Time of the last cancel effect shown, so tasks cancelled at the same time share one
            // effect; it starts at 0, so a cancel at time 0 shows no effect.
            int sousaiTime = 0;
            foreach (Task task in timeline.tasks)
            {
                // Stops as soon as the player falls or no enemy remains, which also ensures an
                // active enemy exists for the retarget below.
                if (!player.IsActive() || enemies.GetActiveMember().Count == 0)
                {
                    break;
                }
                actorsView.Show();
                if (!task.user.IsActive())
                {
                    timelineView.DeadAsync(task);
                    continue;
                }
                ActionArgs args = new ActionArgs(task, timeline, logView, timelineView, effectView, damageView, healView);
                // The rate is the chance in percent that the task goes through; at 100 no roll is
                // made. Example: a player task at the same time as one size-2 enemy task has rate
                // 60, so a roll above 60, about 40%, cancels it.
                if (GetSousaiRate(timeline, task) < 100)
                {
                    if (UnityEngine.Random.Range(0f, 100f) > GetSousaiRate(timeline, task))
                    {
                        // A default UniTask is already complete, so the await below does nothing
                        // when no effect was started.
                        UniTask circleEffect = new UniTask();
                        if (task.time != sousaiTime)
                        {
                            circleEffect = effectView.Show(task.user, "CFX相殺", true);
                            sousaiTime = task.time;
                        }
                        await logView.Show((task.user.name + "の" + task.action.name + "が相殺がされた！"));
                        timelineView.SousaiAsync(task);
                        await task.action.OnSousai(args);
                        await ExecState((state, stateArgs) => state.OnSousai(task, stateArgs));
                        await circleEffect;
                        continue;
                    }
                    await logView.Show(task.action.name + " が貫通した！");
                }
                timelineView.PickAsync(task);
                await logView.Show(task.user.name + " の " + task.action.name + " ！");
                // A task aimed at an enemy that has fallen since it was chosen is redirected to
                // the first active enemy.
                if (task.action.targetType == BattleSystem.TargetType.Enemy && !task.target.IsActive())
                {
                    await logView.Show(task.target.name + "はもう死んでいる！");
                    List<Actor> others = enemies.GetActiveMember();
                    task.target = others[0];
                    await logView.Show("対象が" + task.target.name + "に変更された！");
                }
                // The field effect runs before the task's state hooks and action, and only when
                // field effect data was set up.
                if (FEdata != null && timeline.IsFieldEffect(task))
                {
                    await logView.Show("フィールド効果発動！");
                    await timeline.fe.exec(args);
                }

                // Per task: states' beforeTask, then the action itself, then states' endTask.
                await ExecState((state, stateArgs) => state.beforeTask(stateArgs, task));

                //スキルの効力発動
                await task.action.exec(args);

                await ExecState((state, stateArgs) =>
                    state.endTask(stateArgs));

                timelineView.UnpickAsync(task);
            }

            //ステートのターン終了時処理
            await ExecState((state,args) =>state.endTurn(args));

            actorsView.Show();

            // Defeat is checked first, so a round in which both sides fall counts as a loss.
            if (!player.IsActive())
            {
                bgm.gameoverBGM();//ゲームオーバー時決まった音流す
                await logView.Show("YOU LOSE");
                BattleLose();
                break;
            }

            //ボスチェック
            int chuStateCount = 0;
            // Five or more ChuState states on the player end the battle as a win, with no rewards,
            // and return to Title.
            foreach (State i in player.battleStatus.states)
            {
                if (i.name == "ChuState")
                {
                    chuStateCount++;
                }
            }
            if (chuStateCount >= 5)
            {
                Debug.Log("おどってないよるをしらない！WIN！");
                SceneManager.LoadScene("Title");
                break;
            }

            //敵全滅
            if (enemies.GetActiveMember().Count == 0)
            {
                bgm.victoryBGM();//決まった音流す
                await logView.Show("YOU WIN");
                await BattleWin();
                break;
            }

            //新にSPのリセット
            player.battleStatus.resetSp();
            foreach (Enemy enemy in enemies.GetActiveMember())
            {
                enemy.battleStatus.resetSp();
            }
        }
    }

    /// <summary>
    /// Awards BaseExp for every enemy in allMember and rolls each drop. Random.Range(0, 100) gives
    /// 0 to 99, so DropPer 30 drops 30% of the time, 100 or more always drops and 0 never does.
    /// Then loads Title.
    /// </summary>
    private async UniTask BattleWin()
    {
        Player player = players.allMember[0] as Player;

        foreach (Enemy enemy in enemies.allMember)
        {
            player.exp += enemy.BaseExp;
            await logView.Show(string.Format("{0}EXP を獲得！", enemy.BaseExp));
            foreach (MonsterItem item in enemy.dropItems)
            {
                if (UnityEngine.Random.Range(0, 100) < item.DropPer)
                {
                    await logView.Show(item.name + " を獲得！");
                    player.items.addAction(item.data.getInstance());
                }
            }
        }

        SceneManager.LoadScene("Title");
    }

    private void BattleLose()
    {
        SceneManager.LoadScene("Title");
    }

    /// <summary>
    /// Returns the chance in percent that task survives a same-time clash. An enemy task that
    /// shares its time with any player task returns 0 at once, so the roll nearly always cancels
    /// it. A player task loses 20 times the Size of each enemy acting at its time. The rate can go
    /// below zero: two size-3 enemies give -20, and then the roll always cancels. Tasks by the same
    /// user never clash.
    /// </summary>
    private int GetSousaiRate(Timeline timeline, Task task)
    {
        int rate = 100;
        foreach (Task t in timeline.tasks)
        {            
            // 行動のタイムが同じ　かつ　行動者が別なら
            if (t.time == task.time && task.user != t.user)
            {
                //プレイヤーと同時刻の敵の行動は必ず相殺される
                if(players.isMember(t.user) && enemies.isMember(task.user))
                {
                    return 0;
                }
                //敵と同時刻のプレイヤーの行動は敵のサイズに応じて相殺率が下がる
                else if (enemies.isMember(t.user) && players.isMember(task.user))
                {
                    rate -= 20 * t.user.battleStatus.Size;
                }                
            }
        }
        return rate;
    }

    /// <summary>
    /// Wraps a State hook so ExecState can call it on each state in turn.
    /// </summary>
    public delegate UniTask execStateDelegate(State state, StateArgs args);

    /// <summary>
    /// Awaits func on each state of the player, only if it is active, then on each state of every
    /// active enemy, one after another. Each states list is copied first, so states added or
    /// removed during a hook don't change this pass. Each call gets fresh StateArgs built from the
    /// current timeline.
    /// </summary>
    private async UniTask ExecState(execStateDelegate func)
    {
        Actor player = players.allMember[0];
        if (player.IsActive())
        {
            foreach (State state in player.battleStatus.states.ToArray())
            {
                StateArgs args = new StateArgs(state, timeline, logView, timelineView, effectView, damageView, healView);
                await func(state, args);
            }
        }

        foreach (Enemy enemy in enemies.GetActiveMember())
        {
            foreach (State state in enemy.battleStatus.states.ToArray())
            {
                StateArgs args = new StateArgs(state, timeline, logView, timelineView, effectView, damageView, healView);
                await func(state, args);
            }
        }
    }
}
