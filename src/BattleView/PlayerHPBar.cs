/*
 * Player HP gauge that animates its fill and its current-HP number together between two values.
 * Start finds the max and current HP labels by fixed scene paths and takes the Image on this
 * object. ChangeHPBar depends on all three.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cysharp.Threading.Tasks;
using System.Threading;
using System;

namespace BattleView
{
    public class PlayerHPBar : MonoBehaviour, IHPBar
    {
        float animationSpeed = 0.2f;
        Image img;
        private TMP_Text maxHpText;
        private TMP_Text currentHpText;

        void Start()
        {
            maxHpText = GameObject.Find("UI/Player/Unmasked Panel/HPbar/CurrentHP/currentHPText/MaxHP").GetComponent<TMP_Text>();
            currentHpText = GameObject.Find("UI/Player/Unmasked Panel/HPbar/CurrentHP/currentHPText").GetComponentInChildren<TMP_Text>();
            img = this.GetComponent<Image>();
        }

        public async UniTask ChangeHPBar(int maxHP, int beforeHP, int afterHP)
        {
            float beforePer = (float)beforeHP / maxHP;
            float afterPer = (float)afterHP / maxHP;
            maxHpText.text = maxHP.ToString();
            currentHpText.text = beforeHP.ToString();
            img.fillAmount = beforePer;
            float startTime = Time.time;
            while (Time.time - startTime < animationSpeed)
            {
                img.fillAmount = Mathf.Lerp(beforePer, afterPer, (Time.time - startTime) / animationSpeed);
                // The label is taken from the interpolated fill, so it counts in step with the
                // bar; e.g. maxHP 120 at fill 0.5 shows 60.
                float shownHp = img.fillAmount * maxHP;
                currentHpText.text = Mathf.Round(shownHp).ToString();
                await UniTask.Delay(30, DelayType.DeltaTime, PlayerLoopTiming.Update, new CancellationToken());
            }
            img.fillAmount = afterPer;
            // Exact final values are written because the loop's last step stops before reaching
            // afterPer.
            currentHpText.text = afterHP.ToString();
        }

        public void Destroy()
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        public void SetCharaImage(Texture2D charaimg)
        {
            Sprite sprite = Sprite.Create(charaimg, new Rect(0, 0, charaimg.width, charaimg.height), Vector2.zero);
            // The portrait is the Image on a child named Chara under this object's grandparent.
            gameObject.transform.parent.transform.parent.Find("Chara").GetComponent<Image>().sprite = sprite;
        }
    }
}
