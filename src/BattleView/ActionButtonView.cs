/*
 * Builds one battle command button from an assigned action and reacts to its selection. Assigning
 * the action property fills in the cost, the help text, the magic type icon and the item count.
 * Help text longer than 25 characters starts a looping scroll. Selecting the button asks the
 * timeline view to preview the turn order for that action, using the player and enemies passed in
 * through setActors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using BattleSystem;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;


namespace BattleView
{
[System.Serializable]
public class MagicTypeIcon{
    public MagicType type;
    public Texture2D image;

}

public class ActionButtonView : MonoBehaviour,ISelectHandler,IDeselectHandler,ISubmitHandler
{
    #region ゲームオブジェクトを定義
    [SerializeField] GameObject SkillHelp;
    [SerializeField] GameObject limit;
    [SerializeField] TMP_Text limitText;
    [SerializeField] List<MagicTypeIcon> magicTypeIcons = new List<MagicTypeIcon>(){};
    #endregion



    #region フィールド変数
    Action _action;
    public bool active;
    [SerializeField]Image magicTypeIcon;
    Actor player;
    Team enemies;
    TMP_Text helpText;
    TMP_Text skillname;
    
    TimelineView timelineUI;
    
    RectTransform helpRect;
    RectTransform helpTextRect;
    float scrollX = 0.5f;
    #endregion
    /// <summary>
    /// The setter redraws the whole button, so a new action shows at once. The redraw reads
    /// helpText, which Awake fills, so the setter works right after the button is made.
    /// </summary>
    public Action action
    {
        get { return _action; }
        set
        {
            _action = value;
            SetCommandUI();
        }
    }

    void Awake(){
        helpText = SkillHelp.GetComponentInChildren<TMP_Text>();
        helpTextRect = helpText.GetComponent<RectTransform>();
        helpRect = SkillHelp.GetComponent<RectTransform>();

        helpText.overflowMode = TextOverflowModes.Overflow;
        timelineUI = GameObject.Find("UI/Timeline").GetComponent<TimelineView>();
    }

    public void setActors(Player player,Team enemies){
        this.player = player;
        this.enemies = enemies;
    }


    public void OnSubmit(BaseEventData eventData){
    }

    public void OnSelect(BaseEventData eventData){
	    SoundEffect command = GameObject.Find("BGM").GetComponent<SoundEffect>();
        
        skillname = gameObject.GetComponentInChildren<TMP_Text>();
        // A preview runs only once Awake has found the help text and the button shows a skill
        // name.
        if(helpText != null&&skillname.text!=""){
            
            timelineUI.Predict(action,player,enemies);
        }
    }

    /// <summary>
    /// The cost shows the base cost plus any positive penalty. For example, cost 3 with a penalty
    /// of 2 gives "3+2", and a penalty of 0 gives "3".
    /// </summary>
    void SetCommandUI(){
        // コマンドに設定されているコストを表示
        gameObject.transform.Find("Cost/text").GetComponent<TMP_Text>().text = 
            string.Format("{0}",this.action.cost)
            +(player!=null&&player.battleStatus.costPenalty>0?
            string.Format("+{0}",player.battleStatus.costPenalty):"");

        // コマンドに設定されている説明を表示
        string help = action.help??"";
        helpText.text = help;

        // 分けるか否か
        if(action.type==ActionType.Magic){
            Magic magic = action as Magic;
            SetMagicType(magic.magicType);
        }else{
            magicTypeIcon.enabled = false;
        }

        if(action.type==ActionType.Item){
            Item item = action as Item;
            limit.SetActive(true);
            limitText.text = string.Format("{0}",item.limit);
        }else{
            limit.SetActive(false);
        }

        // 説明テキストが長い場合はメソッドを実行
        int textlimit = 25;
        // Only a help text longer than 25 characters scrolls. Shorter text stays where it is.
        // The previous action's scroll stops first, so only one runs.
        StopAllCoroutines();
        if(help.Length>textlimit){
            StartCoroutine(movetext());
        }
    }

    /// <summary>
    /// Every matching entry is applied, so the last match wins. With no match, the icon keeps
    /// whatever state it already had.
    /// </summary>
    public void SetMagicType(MagicType type){
        foreach(MagicTypeIcon icon in magicTypeIcons){
            if(type==icon.type){
                magicTypeIcon.enabled = true;
                magicTypeIcon.sprite = Sprite.Create(icon.image, new Rect(0, 0,icon.image.width, icon.image.height), Vector2.zero);
            }
        }
    }

    public void OnDeselect(BaseEventData eventData){
    }

    IEnumerator movetext(){
        RectTransform helprect = helpText.rectTransform;
        helprect.anchoredPosition = new Vector3(50,0,0);

        bool wait = false;
        // If the button starts out disabled, it waits for it to become interactable and then
        // pauses a further 0.6 seconds.
        if(!(gameObject.GetComponent<Button>().interactable)){
            wait = true;
        }
        yield return new WaitUntil(() => gameObject.GetComponent<Button>().interactable);
        if(wait){
            //連続でscrollしないように
            yield return new WaitForSeconds (0.6f); ;
            wait = false;
        }

        //scrollX/2 * action.help.Length は　 scrollXの調整
        // scrollX * 20　　は　 スクロールの長さの調整
        yield return helprect.DOAnchorPosX(-scrollX*20*action.help.Length,scrollX/2 * action.help.Length).SetEase(Ease.Linear).WaitForCompletion();

        //スクロールすり抜け対策
        helprect.anchoredPosition = new Vector3(200,0,0);
        // The text jumps to x 200 and slides 150 left to 50, the scroll's start point, in 0.5
        // seconds. The coroutine then restarts itself, so the scroll loops for as long as the
        // object lives.
        yield return DOTween.Sequence()
        .Append(helprect.DOAnchorPosX(-150, 0.5f).SetRelative())
        .WaitForCompletion();
        
        StartCoroutine(movetext());
    }

}
}
