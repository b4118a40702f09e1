/*
 * Creates the battle scene's actor planes and HP bars from the player and the enemy team. Enemies
 * are placed in fixed slots and then scaled and raised according to their image width. Show
 * removes defeated actors, and getActorView looks up an actor's view. CreateActorsView needs Start
 * to have run first, because it writes to nameText.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleSystem;
using TMPro;


namespace BattleView
{
public class AllActorsView : MonoBehaviour {

    #region ゲームオブジェクトを定義
    [SerializeField] GameObject ActorPlane;/*オブジェクトの雛形*/
    [SerializeField] Material ActorMaterial;
    [SerializeField] PlayerHPBar PlayerHPBar;
    [SerializeField] EnemyHPBar EnemyHPBarPrefab;
    #endregion

    #region フィールド変数(initializeで初期化)
    ActorView playerView;
    List<ActorView> enemiesView = new List<ActorView>();
    [SerializeField] EffectView effectView;

    Transform parent;
    #endregion

    /// <summary>
    /// Enemy i takes slot i, so a team can have at most five members.
    /// </summary>
    List<Vector3>enemyPositions = new List<Vector3>()
    {
        new Vector3(-1.2f,-0.2f,8.5f),
        new Vector3(0f,-0.2f,7f),
        new Vector3(-2.3f,-0.2f,7f),
        new Vector3(1.4f,-0.2f,8.5f),
        new Vector3(-3.7f,-0.2f,8.5f),
    };
    TMP_Text nameText;
    
    void Start(){
        parent = GameObject.Find("UI").GetComponent<Transform>();
        nameText = GameObject.Find("UI/Player/Name").GetComponent<TMP_Text>();
    }

    public void CreateActorsView(Player player,Team enemies){
        float bossScale = 1f;    
        GameObject playerActor = Instantiate(ActorPlane,new Vector3(1.2f,-0.2f,3.4f),Quaternion.Euler(11,0,0));
        playerView = new ActorView(player,playerActor,player.backimg,ActorMaterial,PlayerHPBar);

        // バトル画面でのHPバーとテキスト
        int maxhp=player.battleStatus.MaxHp;
        nameText.text = player.name;
        PlayerHPBar.SetCharaImage(player.icon);
        // The player's bar starts full, with current and max both set to MaxHp.
        PlayerHPBar.ChangeHPBar(maxhp,maxhp,maxhp);

        for(int i = 0;i<enemies.allMember.Count;i++)
        {
            GameObject enemyActor = Instantiate(ActorPlane,enemyPositions[i],Quaternion.Euler(11,0,0));
            float imgsize = enemies.allMember[i].img.width;
            Vector3 pos = enemyActor.transform.position;
            float hpOffset = 0f;
            // The image width picks the size: 320 gives scale 100, 480 gives 150, 640 gives 200,
            // and any other width gives 400 at y 0.84. The HP bar is lifted by 0, 50 or 100, and
            // stays at 0 for the largest size.
            if(imgsize == 320){//小
                bossScale  = 100;
                pos.y = -0.2f;
                hpOffset = 0f;
            }else if(imgsize == 480){//中
                bossScale  = 150;
                pos.y = 0.10f;
                hpOffset = 50f;
            }else if(imgsize == 640){//大
                bossScale  = 200;
                pos.y = 0.34f;
                hpOffset = 100f;
            }else{//特大
                bossScale  = 400;
                pos.y = 0.84f;
            }

            // The HP bar is placed from the slot position before the height change, and hpOffset
            // then makes up for the raised sprite.
            var hpBar = Instantiate(EnemyHPBarPrefab,Get2DPosition(enemyActor.transform.position),Quaternion.Euler(Vector3.zero),parent); 
            enemyActor.transform.localScale = new Vector3(bossScale,bossScale,bossScale);
            enemyActor.transform.position = pos;
            hpBar.rt.localPosition += new Vector3(0,hpOffset,0);
            hpBar.SetElement(enemies.allMember[i].element);
            enemiesView.Add(new ActorView(
                                enemies.allMember[i],enemyActor,
                                enemies.allMember[i].img,ActorMaterial,hpBar)
                                );
        }
    }

    Vector3 Get2DPosition(Vector3 position3d) {
        // The world point becomes a screen point, then moves 125 pixels up so the bar sits above
        // the sprite.
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main,position3d);
        pos.y += 125;
        return pos;
    }

    /// <summary>
    /// 敵は生きていれば表示</summary>
    public void Show(){
        if(!playerView.actor.IsActive()){
            Destroy(playerView.plane);
        }

        foreach(var ev in enemiesView){
            // A destroyed plane compares as false, so the death effect and the removal happen only
            // once for each enemy.
            if(!ev.actor.IsActive() && ev.plane){
                //敵が倒されたときに敵をフェードアウト
                effectView.Show(ev.actor,"CFX敵死亡弱",false);
                Destroy(ev.plane);
                ev.hpBar.Destroy();
            }
        }
    }
    
    public ActorView getActorView(Actor actor){
        foreach(var ev in enemiesView){
            if(ev.actor==actor){
                return ev;
            }
        }

        // Any actor not found among the enemies gets the player's view.
        return playerView;
    }
}
}
