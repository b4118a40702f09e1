/*
 * Draws one panel on a scrolling action timeline, showing a task's action name or a hidden cover,
 * plus the user's icon. Each frame, Update rebuilds the position, scale and draw order from the
 * slot number, the parent TimelineView's baseY and the offsets fixX, fixY and fixScale. The async
 * methods only animate those offsets and counters. PickAsync holds a raised state until
 * UnpickAsync clears picked, and DestroyAsync waits until that has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Cysharp.Threading.Tasks;
using BattleSystem;

namespace BattleView
{
    class TaskView : MonoBehaviour
    {
        private TMP_Text tmp;
        private Image userIcon;
        private Task task;
        private float taskHeight = 40; //パネル間の高さ。表示高さではない
        private float windowHeight = 160;//パネルの表示画面外高さ (windowheight - panelheight が表示上の高さにかける倍率の範囲になる)
        private float fixScale = 1;

        Canvas canvas;
        Canvas targetIconsCanvas;
        System.Collections.Generic.List<Image> targetIcons;
        Image targetIcon;
        RectTransform rtf;
        [SerializeField]
        public int number;
        private int maxNumber;
        TimelineView UITimeline;
        Image secretImg;
        float fixY;
        float fixX;
        bool canDestroy = true;
        bool picked = false;

        public void Awake()
        {
            // Child indices 1, 2 and 6 must hold the name text, the user icon and the hidden-task
            // cover. The panel's own Canvas lets sortingOrder layer it against other panels.
            canvas = GetComponent<Canvas>();
            canvas.overrideSorting = true;
            tmp = transform.GetChild(1).GetComponent<TMP_Text>();
            secretImg = transform.GetChild(6).GetComponent<Image>();
            userIcon = transform.GetChild(2).GetComponent<Image>();
            UITimeline = GetComponentInParent<TimelineView>();
            rtf = GetComponent<RectTransform>();
        }

        public void Update()
        {
            SetPosition();
        }

        public void SetTask(Task task, int number, int maxNUmber, bool hide)
        {
            this.task = task;
            this.number = number;
            // maxNumber holds the last slot index, one less than the count passed in.
            this.maxNumber = maxNUmber - 1;

            if (hide)
            {
                tmp.SetText("");
                secretImg.enabled = true;
            }
            else
            {
                tmp.SetText(task.action.name);
                secretImg.enabled = false;
            }

            userIcon.sprite = Sprite.Create(task.user.icon, new Rect(0, 0, task.user.icon.width, task.user.icon.height), UnityEngine.Vector2.zero);

            SetPosition();
        }

        public Task GetTask()
        {
            return task;
        }

        void SetPosition()
        {
            // x is the panel's unbent height: slot 0 sits at windowHeight plus baseY, and each
            // later slot is 40 lower. fixY shifts it during slides.
            float x = windowHeight + UITimeline.baseY - taskHeight * number + fixY; //基準となる高さ
            float offset = 2; //円の広がり具合
            float width = 200;
            // limit is 40 (200 minus 160), the farthest a bent panel moves past the band edge.
            float limit = width - windowHeight; //基準値以降に等差数列しない高さ

            this.transform.SetSiblingIndex(number);
            // Example below the band: an overshoot of 40 with limit 40 and offset 2 gives an angle
            // of π/4. The panel sits about 28 below -160 at scale about 0.93. At an overshoot of
            // 80 or more it reaches the 40 cap and scale 0.75.
            if (x < -windowHeight) //下側領域
            {
                float val = Mathf.Min(-x - windowHeight, limit * offset) + fixX;
                float scale = Mathf.Cos(Mathf.PI / 2 * val / limit / offset) / 4 + 0.75f;
                scale *= fixScale;

                rtf.localPosition = new Vector2(0, -windowHeight - limit * Mathf.Sin(Mathf.PI / 2 * val / limit / offset));
                rtf.localScale = new Vector2(scale, scale);
                // Panels farther down get a lower order, so they draw behind the ones nearer the
                // band.
                canvas.sortingOrder = -Mathf.Abs(number);
            }
            else if (x > windowHeight) //上側領域
            {
                float val = Mathf.Min(x - windowHeight, limit * offset) + fixX;
                float scale = Mathf.Cos(Mathf.PI / 2 * val / limit / offset) / 4 + 0.75f;

                rtf.localPosition = new Vector2(0, windowHeight + limit * Mathf.Sin(Mathf.PI / 2 * val / limit / offset));
                rtf.localScale = new Vector2(scale, scale);
                // Order counts from the last slot, so panels higher up draw farther behind.
                canvas.sortingOrder = -Mathf.Abs(maxNumber - number);
            }
            else
            {
                canvas.sortingOrder = 0;
                rtf.localPosition = new Vector2(fixX, x);
                rtf.localScale = new UnityEngine.Vector2(fixScale, fixScale);
            }
        }

        /// <summary>
        /// Grows from zero scale in ten steps of 0.1, one per FixedUpdate, then slides in from 80
        /// left in five steps of 16. The final assignments remove float drift.
        /// </summary>
        public async UniTask InsertAsync()
        {
            fixScale = 0;
            fixX = -80;

            for (int i = 0; i < 10; i++)
            {
                fixScale += 0.1f;
                await UniTask.Yield(PlayerLoopTiming.FixedUpdate);
            }
            fixScale = 1;

            for (int i = 0; i < 5; i++)
            {
                fixX += 16;
                await UniTask.Yield(PlayerLoopTiming.FixedUpdate);
            }
            fixX = 0;
        }

        /// <summary>
        /// Reverse of InsertAsync: slides 80 left, then shrinks, and ends with scale 0 and fixX 0.
        /// </summary>
        public async UniTask RemoveAsync()
        {
            fixScale = 1;
            fixX = 0;
            for (int i = 0; i < 5; i++)
            {
                fixX -= 16;
                await UniTask.Yield(PlayerLoopTiming.FixedUpdate);
            }
            for (int i = 0; i < 10; i++)
            {
                fixScale -= 0.1f;
                await UniTask.Yield(PlayerLoopTiming.FixedUpdate);
            }
            fixScale = 0;
            fixX = 0;
        }

        /// <summary>
        /// Panels at or after the inserted index move to the next slot. fixY is raised by 40 to
        /// cancel the jump, then lowered 4 per step over ten steps, so the panel glides 40 down.
        /// Other panels only count one more slot.
        /// </summary>
        public async UniTask InsertedAsync(int index)
        {
            int vec = 1;
            int speed = 4;

            maxNumber++;

            if (index <= number)
            {
                number++;
                fixY += taskHeight;
                vec = -1;
            }
            else
            {
                vec = 0;
            }

            for (int i = 0; i < taskHeight / speed; i++)
            {
                fixY += speed * vec;
                await UniTask.Yield(PlayerLoopTiming.FixedUpdate);
            }
        }

        /// <summary>
        /// Removal mirrors insertion: panels at or after the index move up one slot and glide 40 up
        /// over ten steps.
        /// </summary>
        public async UniTask RemovedAsync(int index)
        {
            int vec = 1;
            int speed = 4;

            maxNumber--;

            if (index <= number)
            {
                number--;
                fixY -= taskHeight;
                vec = -1;
            }
            else
            {
                vec = 0;
            }

            for (int i = 0; i < taskHeight / speed; i++)
            {
                fixY -= speed * vec;
                await UniTask.Yield(PlayerLoopTiming.FixedUpdate);
            }
        }

        /// <summary>
        /// Reveals the name, draws at order 100, and grows by 1.05 per step for five steps (about
        /// 1.28x) while sliding 40 left. It then waits for UnpickAsync, reverses the motion and
        /// resets the scale. canDestroy stays false throughout, which holds back DestroyAsync.
        /// </summary>
        public async UniTask PickAsync()
        {
            canDestroy = false;
            picked = true;
            tmp.SetText(task.action.name);
            secretImg.enabled = false;
            canvas.sortingOrder = 100;
            int xspeed = 8;
            float scaleRate = 1.05f;

            for (int i = 0; i < 5; i++)
            {
                fixScale *= scaleRate;
                fixX -= xspeed;
                await UniTask.Yield(PlayerLoopTiming.FixedUpdate);
            }
            canvas.overrideSorting = false;

            await UniTask.WaitUntil(() => picked == false);

            for (int i = 0; i < 5; i++)
            {
                fixScale /= scaleRate;
                fixX += xspeed;
                await UniTask.Yield(PlayerLoopTiming.FixedUpdate);
            }
            canvas.overrideSorting = true;
            fixScale = 1;
            canDestroy = true;
        }

        public async UniTask UnpickAsync()
        {
            await UniTask.CompletedTask;
            picked = false;
        }

        public async UniTask SousaiAsync()
        {
            await UniTask.CompletedTask;
            // Puts in a fixed label and removes the cover, whether the task was hidden or not;
            // DeadAsync does the same with its own label.
            tmp.SetText("相殺");
            secretImg.enabled = false;
        }


        public async UniTask DeadAsync()
        {
            await UniTask.CompletedTask;
            tmp.SetText("死亡");
            secretImg.enabled = false;
        }

        public async UniTask DestroyAsync()
        {
            await UniTask.WaitUntil(() => canDestroy);
            UnityEngine.Object.Destroy(gameObject);

        }

        /// <summary>
        /// A null field effect turns the text back to white.
        /// </summary>
        public async UniTask UpdateFEAsync(FieldEffect fe)
        {
            if (fe != null)
            {
                tmp.color = fe.color;
            }
            else
            {
                tmp.color = Color.white;
            }
            await UniTask.CompletedTask;
        }
    }
}
