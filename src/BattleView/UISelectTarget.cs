/*
 * Lets the player pick an enemy on screen. Once SetEnemies has stored the team and enabled input,
 * FixedUpdate moves an index one step per press of A/D, DSL1/DSR1 or the DSLR axis. It maps that
 * index through a fixed display order to a member, skips members at 0 HP and places an arrow above
 * the chosen one. SelectTarget shows the arrow, waits for a fresh Submit press and returns the
 * member under the cursor.
 */
using UnityEngine;
using BattleSystem;
using Cysharp.Threading.Tasks;



namespace BattleView
{
    public class UISelectTarget : MonoBehaviour
    {

        /// <summary>
        /// Member index resolved in the latest FixedUpdate. getSelectedEnemy recomputes the index
        /// rather than reading this field.
        /// </summary>
        [SerializeField] int target;
        /// <summary>
        /// Raw cursor position. It may run negative or past the team size, and selectTarget wraps
        /// it.
        /// </summary>
        [SerializeField] int index;
        [SerializeField] RectTransform arrowRect;
        [SerializeField] GameObject arrow;
        [SerializeField] AllActorsView actorsView;
        Team enemies;
        /// <summary>
        /// Each flag is true while its input is released. A press moves index once and clears the
        /// flag, so holding an input does not repeat the step.
        /// </summary>
        bool leftflag = true;
        bool rightflag = true;
        bool DSL1flag = true;
        bool DSR1flag = true;
        bool DualShockLeftFlag = true;
        bool DualShockRightFlag = true;
        bool operatable;


        public void changeflag(bool is_operatable) {
            operatable = is_operatable;
        }

        public void SetEnemies(Team enemies)
        {
            Debug.Log(enemies);
            this.enemies = enemies;
            if (!operatable)
            {
                operatable = true;
            }
        }

        public Actor getSelectedEnemy() {
            if(enemies != null && enemies.allMember != null)
                return enemies.allMember[selectTarget()];
            return null;
        }

        int selectTarget() {
            // The team must be non-empty. The C# remainder keeps the sign, so -1 with 3 enemies
            // gives -1, which is then lifted to 2.
            int trueIndex = index % enemies.Count;
            if (trueIndex < 0) trueIndex += enemies.Count;
            // Display order of member indices, where entries at or above the team size are
            // skipped. With 3 enemies the walk is 2, 0, 1, so trueIndex 2 selects member 1.
            int[] order = { 4, 2, 0, 1, 3 };
            int coutable = 0;
            for (int i = 0; i < order.Length; i++) {
                if (order[i] >= enemies.Count) continue;

                if (trueIndex == coutable) return order[i];
                coutable++;
            }
            return 0;
        }

        public async UniTask<Actor> SelectTarget() {
            arrow.SetActive(true);
            //入力を離されるまで待つ
            await UniTask.WaitUntil(() => !Input.GetButtonDown("Submit"));
            
            //ターゲット決定の入力処理(入力があるまで待つ)
            await UniTask.WaitUntil(() => Input.GetButtonDown("Submit"));

            arrow.SetActive(false);
            return getSelectedEnemy();

        }

        void FixedUpdate() {
                float ds = Input.GetAxis("DSLR");
                if (operatable)
                {
                    if (Input.GetKey(KeyCode.A) && leftflag)
                    {
                        leftflag = false;
                        index -= 1;
                    }
                    else if (!Input.GetKey(KeyCode.A))
                    {
                        leftflag = true;
                    }

                    if (Input.GetButton("DSL1") && DSL1flag)
                    {
                        DSL1flag = false;
                        index -= 1;
                    }
                    else if (!Input.GetButton("DSL1"))
                    {
                        DSL1flag = true;
                    }
                    if (ds == -1 && DualShockLeftFlag)
                    {
                        DualShockLeftFlag = false;
                        index -= 1;
                    }
                    else if (ds != -1)
                    {
                        DualShockLeftFlag = true;
                    }

                    if (Input.GetKey(KeyCode.D) && rightflag)
                    {
                        rightflag = false;
                        index += 1;
                    }
                    else if (!Input.GetKey(KeyCode.D))
                    {
                        rightflag = true;
                    }

                    if (Input.GetButton("DSR1") && DSR1flag)
                    {
                        DSR1flag = false;
                        index += 1;
                    }
                    else if (!Input.GetButton("DSR1"))
                    {
                        DSR1flag = true;
                    }

                    if (ds == 1 && DualShockRightFlag)
                    {
                        DualShockRightFlag = false;
                        index += 1;
                    }
                    else if (ds != 1)
                    {
                        DualShockRightFlag = true;
                    }

                    target = selectTarget();
                    if (getSelectedEnemy().IsActive())
                    {
                        setCursorTransform(selectTarget());
                    }
                    else
                    {
                        // From a member at 0 HP the index steps up to five times, the length of
                        // order, until it reaches a living member. With no living member, the
                        // arrow stays where it was.
                        if (enemies.GetActiveMember().Count > 0)
                        {
                            for (int i = 0; i < 5; i++)
                            {
                                index += 1;
                                if (getSelectedEnemy().IsActive())
                                {
                                    setCursorTransform(selectTarget());
                                    break;
                                }
                            }
                        }
                    }
                }
        }

        void setCursorTransform(int i) {
            Vector3 pos = actorsView.getActorView(enemies.allMember[i]).position;
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);
            // Raises the arrow 150 pixels above the actor's screen position.
            screenPos.y = screenPos.y + 150;
            arrowRect.position = screenPos;
        }
    }
}
