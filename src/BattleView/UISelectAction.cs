/*
 * Drives the command menu for a player's turn. Start finds the menu canvases by scene path and
 * hooks each category button to slide its command panel out. It hooks each panel's back button to
 * slide the panel in again, and it parks all panels. SelectAction fills the panels from the
 * player's skills and items, then waits until selectButton stores a chosen action and raises
 * methodCompleted. operating is true while a panel is out, and that is what lets Cancel in Update
 * retract the panels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BattleSystem;
using DG.Tweening;
using Cysharp.Threading.Tasks;

namespace BattleView {
    public class UISelectAction : MonoBehaviour, ISubmitHandler {
        //コマンド選択用Canvas
        Canvas canvas;
        Canvas category;
        //スキル選択用Canvas
        Canvas attack;
        Canvas magic;
        Canvas item;

        GameObject playercostUI;

        //SP表示部分
        RectTransform Sp;

        [SerializeField] public GameObject waitingmagiceffect;
        public ParticleSystem.MainModule WaitMagEffectCon;
        public GameObject CriMagEf;

        //操作中かを判断するフラグ
        bool operating = false;

        RectTransform unmaskrect;

        //行動の情報を扱う変数
        int cost;
        Action action;

        //選択したボタンを取得
        [SerializeField] public GameObject currentbutton;
        /// <summary>
        /// Cleared at the start of each SelectAction and set by selectButton. waitbutton polls it.
        /// </summary>
        public bool methodCompleted = false;

        // Start is called before the first frame update
        void Start() {
            canvas = this.GetComponent<Canvas>();

            playercostUI = GameObject.Find("UI/infoUI/PlayerCostUI");

            //メインカテゴリ部分
            category = GameObject.Find("UI/SelectAction/Category").GetComponent<Canvas>();

            //コマンド類
            attack = GameObject.Find("UI/SelectAction/Unmasked Panel/Attack").GetComponent<Canvas>();
            magic = GameObject.Find("UI/SelectAction/Unmasked Panel/Magic").GetComponent<Canvas>();
            unmaskrect = GameObject.Find("UI/SelectAction/Unmasked Panel/Unmask").GetComponent<RectTransform>();
            item = GameObject.Find("UI/SelectAction/Unmasked Panel/Item").GetComponent<Canvas>();
           
            Sp = GameObject.Find("UI/SelectAction/SP").GetComponent<RectTransform>();

            //ボタンを押したときに呼び出される
            category.transform.Find("攻撃").GetComponent<Button>().onClick.AddListener(() => {
                PullCommand(attack);
            });

            attack.transform.Find("Mask/GameObject/EscBack").GetComponent<Button>().onClick.AddListener(() => {
                UndoandSetAttack(attack);
            });


            category.transform.Find("魔法").GetComponent<Button>().onClick.AddListener(() => {
                PullCommand(magic);
            });

            magic.transform.Find("Mask/GameObject/EscBack").GetComponent<Button>().onClick.AddListener(() => {
                UndoandSetAttack(magic);
            });

            category.transform.Find("アイテム").GetComponent<Button>().onClick.AddListener(() => {
                PullCommand(item);
            });

            item.transform.Find("Mask/GameObject/EscBack").GetComponent<Button>().onClick.AddListener(() => {
                UndoandSetAttack(item);
            });



            Sp.anchoredPosition = new Vector3(-270, -160, 0);

            if (canvas != null) canvas.enabled = false;

            // The waiting-magic effect is spawned once at a fixed world position and kept hidden.
            CriMagEf = Instantiate(waitingmagiceffect, new Vector3(1.2f, -0.6f, 3.4f), Quaternion.Euler(90, 0, 0));
            WaitMagEffectCon = CriMagEf.GetComponent<ParticleSystem>().main;
            CriMagEf.SetActive(false);
            SetFirstPos();

        }

        //やめるボタンを押したときのからくり
        //Cancelってなに　→InputManagerでやめるボタンに設定してありますよっていうラベル
        void Update() {

            // Retracts all three panels. Only the item panel's call also moves focus back to the
            // Attack category button, once its slide-back ends.
            if (operating && Input.GetButtonDown("Cancel")) {
                UndoCommand(attack);
                UndoCommand(magic);
                UndoandSetAttack(item);
            }
        }


        public void OnSubmit(BaseEventData eventData) {

        }

        /// <summary>
        /// Acts only when the selected object carries an ActionButtonView whose active flag is
        /// true. A missing selection or view does not compare equal to true, so the press is
        /// ignored.
        /// </summary>
        public void selectButton() {

            currentbutton = EventSystem.current.currentSelectedGameObject;

            if (currentbutton?.GetComponentInChildren<ActionButtonView>()?.active == true) {
                operating = false;

                //ボタンを押したときの処理

                //渡す用の変数に情報を入れる
                action = currentbutton.GetComponentInChildren<ActionButtonView>().action;

                // Read now, so the value includes whatever additional cost was last drawn for this
                // action.
                cost = action.cost;


                UndoCommand(attack);
                UndoCommand(magic);
                UndoCommand(item);
                // Writes to a MainModule go straight to the particle system, so this stops the
                // effect from looping.
                WaitMagEffectCon.loop = false;
                //残っているバックボタンを選択させない
                foreach (Button button in currentbutton.transform.parent.GetComponentsInChildren<Button>()) {

                    button.interactable = false;
                }

                // Ends the wait in waitbutton, which lets SelectAction return the stored action.
                methodCompleted = true;

            }

        }

        async UniTask waitbutton() {
            //コマンドカテゴリーの全てのボタンを選択可能にする
            foreach (Button button in category.GetComponentsInChildren<Button>()) {
                button.interactable = true;
            }

            EventSystem.current.SetSelectedGameObject(category.transform.Find("攻撃").gameObject);

            // Within this file, only selectButton sets the flag that ends this wait.
            await new WaitUntil(() => methodCompleted == true);


        }

        public async UniTask<Action> SelectAction(Player player, Team enemies)
        {
            // The flag must be cleared before waiting, or a completion left from the previous turn
            // would end the wait at once.
            methodCompleted = false;
            canvas.enabled = true;
            // Attack and magic panels are filled from the skills slot, and the item panel from the
            // items slot, each filtered to its own type.
            attack.gameObject.GetComponent<UIActionSlot>().SetOptions(
                player.skills.getList(ActionType.Attack),
                player,
                enemies);
            magic.gameObject.GetComponent<UIActionSlot>().SetOptions(
                player.skills.getList(ActionType.Magic),
                player,
                enemies);
            item.gameObject.GetComponent<UIActionSlot>().SetOptions(
                player.items.getList(ActionType.Item),
                player,
                enemies);
            await waitbutton();

            return action;
        }




        //攻撃・魔法を押したとき、その先のコマンドを引っ張り出す関数

        async UniTask PullCommand(Canvas canvas) {
            canvas.enabled = true;

            GameObject.Find("BGM").GetComponent<SoundEffect>().callSE("選択");

            operating = true;
            canvas.GetComponentInChildren<MoveCommand>().SetFirstButton();

            // コマンドのボタンを触れるようにする
            int slotcounter = 0;
            // This child holds the panel's commands, and it slides together with the unmask and
            // the SP display.
            RectTransform Unmaskrectslot = canvas.transform.Find("Mask/GameObject").GetComponent<RectTransform>();
            // Only the first three buttons in hierarchy order are enabled. Any later buttons keep
            // their current interactable state.
            foreach (Button button in canvas.GetComponentsInChildren<Button>()) {
                if (slotcounter < 3) {
                    button.interactable = true;
                    slotcounter++;
                }

            }
            // The back button is enabled wherever it falls in that order.
            canvas.gameObject.transform.Find("Mask/GameObject/EscBack").GetComponent<Button>().interactable = true;


            EventSystem.current.SetSelectedGameObject(canvas.GetComponentInChildren<Button>().gameObject);
            // Over 0.5 s the unmask moves to x 400, the command holder to 197 and SP to -30.
            await DOTween.Sequence()
                .Append(unmaskrect.DOAnchorPosX(400, 0.5f))
                .Join(Unmaskrectslot.DOAnchorPosX(197, 0.5f))
                .Join(Sp.DOAnchorPosX(-30, 0.5f))
                .AsyncWaitForCompletion();
        }

        //戻るを押したとき、コマンドをしまい、攻撃コマンドを選択させる
        async UniTask UndoCommand(Canvas canvas) {
            GameObject.Find("BGM").GetComponent<SoundEffect>().callSE("選択");
            operating = false;


            //booleanを操作中から通常に
            // ぬめくで隠す処理（引っ張りだしたもの・する前の状態に戻す）
            foreach (Button button in category.GetComponentsInChildren<Button>()) {
                button.interactable = true;
            }
            foreach (Button button in canvas.transform.Find("Mask/GameObject/BackGround/Commands").GetComponentsInChildren<Button>()) {
                button.interactable = false;
            }

            RectTransform Unmaskrectslot = canvas.transform.Find("Mask/GameObject").GetComponent<RectTransform>();

            // Reverses PullCommand in 0.4 s, back to 0, -97 and -325. The canvas is hidden only
            // after the slide completes, so the panel stays visible while it moves.
            await DOTween.Sequence()
                .Append(unmaskrect.DOAnchorPosX(0, 0.4f))
                .Join(Unmaskrectslot.DOAnchorPosX(-97, 0.4f))
                .Join(Sp.DOAnchorPosX(-325, 0.4f))
                .AsyncWaitForCompletion();

            canvas.enabled = false;
            unmaskrect.anchoredPosition = new Vector2(0, 0);
        }

        /// <summary>
        /// Sets the same retracted positions that UndoCommand tweens back to: -97 for each command
        /// holder and -325 for SP.
        /// </summary>
        void SetFirstPos() {
            attack.transform.Find("Mask/GameObject").GetComponent<RectTransform>().anchoredPosition = new Vector3(-97, 0, 0);
            magic.transform.Find("Mask/GameObject").GetComponent<RectTransform>().anchoredPosition = new Vector3(-97, 0, 0);
            item.transform.Find("Mask/GameObject").GetComponent<RectTransform>().anchoredPosition = new Vector3(-97, 0, 0);
            attack.enabled = false;
            magic.enabled = false;
            item.enabled = false;
            Sp.anchoredPosition = new Vector3(-325, -165, 0);
        }

        //戻るを押したとき、攻撃コマンドボタンを選択させる
        async UniTask UndoandSetAttack(Canvas canvas) {
            // Waits for the panel to finish retracting before moving focus.
            await UndoCommand(canvas);
            //コマンドの一番上に フォーカス
            EventSystem.current.SetSelectedGameObject(category.transform.Find("攻撃").gameObject);
        }

        //Select行動ボタンの全表示・非表示
        public void hide(bool hide) {
            if (hide) {
                this.gameObject.SetActive(false);
            } else {
                this.gameObject.SetActive(true);
            }
        }
    }
}
