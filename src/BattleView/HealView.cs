/*
 * Shows a heal amount over an actor after animating its HP bar upward, like DamageView but without
 * the bounce. Start resolves the scene components by path, so Show needs Start to have run first.
 * Show plays entries one after another, each awaited to completion, and each number stays visible
 * for one second before it is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Cysharp.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace BattleView
{
    public class HealView : MonoBehaviour
    {
        private TMP_Text tmpText;
        private LogView log;
        private RectTransform rectTransform;
        private AllActorsView actorsView;
        private SoundEffect soundEffect;
        // Start is called before the first frame update
        void Start()
        {
            tmpText = GetComponent<TMP_Text>();
            actorsView = GameObject.Find("3D").GetComponent<AllActorsView>();
            log = GameObject.Find("UI/Log").GetComponent<LogView>();
            rectTransform = GetComponent<RectTransform>();
            soundEffect = GameObject.Find("BGM").GetComponent<SoundEffect>();
        }

        void SetActive(bool isactive)
        {
            tmpText.enabled = isactive;
        }

        void SetText(string text)
        {
            tmpText.text = text;
        }

        void SetPosition(BattleSystem.Actor actor)
        {
            Vector3 pos = actorsView.getActorView(actor).position;
            // Converts the actor's world position to screen pixels through the main camera, then
            // lifts it 10 pixels.
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);
            screenPos.y += 10;
            this.transform.position = screenPos;
        }

        public async UniTask Show(BattleSystem.Damage dmg)
        {
            await ShowHeal(dmg);
        }

        public async UniTask Show(List<BattleSystem.Damage> list)
        {
            foreach (BattleSystem.Damage heal in list)
            {
                await ShowHeal(heal);
            }
        }

        async UniTask ShowHeal(BattleSystem.Damage heal)
        {
            BattleSystem.Actor actor = heal.target;
            // Hp already includes the heal, so the bar starts from Hp minus the value; e.g. Hp 80
            // after healing 25 animates from 55 up to 80.
            int beforeHp = actor.battleStatus.Hp - heal.value;
            int afterHp = actor.battleStatus.Hp;
            await actorsView.getActorView(actor).hpBar.ChangeHPBar(actor.battleStatus.MaxHp, beforeHp, afterHp);
            SetPosition(heal.target);
            SetText(heal.value.ToString());
            SetActive(true);
            // Uses the same sound-effect key as DamageView.
            soundEffect.callSE("ダメージ");
            await UniTask.Delay(1000, DelayType.DeltaTime, PlayerLoopTiming.Update, new System.Threading.CancellationToken());
            SetActive(false);
        }
    }
}
