/*
 * Enemy HP gauge that animates its fill between two HP values and shows an element icon picked
 * from a serialized list. ChangeHPBar sets the start ratio, interpolates toward the target over a
 * fixed time and then writes the exact final ratio.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using System.Threading;
using BattleSystem;

namespace BattleView
{
    public class EnemyHPBar : MonoBehaviour, IHPBar
    {
        [SerializeField]
        private Image hpbar;
        [SerializeField]
        private Image elementIcon;
        [SerializeField]
        List<ElementIcon> elements;
        [SerializeField]
        public RectTransform rt;
        float animationSpeed = 0.2f;

        public async UniTask ChangeHPBar(int maxHP, int beforeHP, int afterHP)
        {
            // Both values are fractions of maxHP; e.g. maxHP 200 going from 150 to 90 animates the
            // fill from 0.75 to 0.45.
            float beforePer = (float)beforeHP / maxHP;
            float afterPer = (float)afterHP / maxHP;
            float startTime = Time.time;
            hpbar.fillAmount = beforePer;
            // Interpolates over animationSpeed (0.2 s) of game time in steps of about 30 ms. The
            // line after the loop snaps to afterPer because the last step stops short of it.
            while (Time.time - startTime < animationSpeed)
            {
                hpbar.fillAmount = Mathf.Lerp(beforePer, afterPer, (Time.time - startTime) / animationSpeed);
                await UniTask.Delay(30, DelayType.DeltaTime, PlayerLoopTiming.Update, new CancellationToken());
            }
            hpbar.fillAmount = afterPer;
        }

        public void SetElement(ElementType element)
        {
            // Every icon with a matching element is applied, so among duplicates the last one
            // wins. If nothing matches, the sprite is left unchanged.
            foreach(var icon in elements)
            {
                if (element == icon.element)
                    elementIcon.sprite = Sprite.Create(icon.image, new Rect(0, 0, icon.image.width, icon.image.height), Vector2.zero);
            }
        }

        public void Destroy() {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
