/*
 * Shows a floating damage number over a battle actor after animating that actor's HP bar. Start
 * looks up the actor views, log and sound-effect components by scene path, so Show must not run
 * before Start. Show awaits ShowDamage for one entry, or for each list entry in turn, so numbers
 * never overlap. Each call animates the bar, then places and reveals the text, plays a sound, runs
 * a short bounce, waits and hides the text.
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
    public class DamageView : MonoBehaviour
    {
        private TMP_Text tmpText;
        private LogView log;
        private RectTransform rectTransform;
        private AllActorsView actorsView;
        private SoundEffect soundEffect;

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
            await ShowDamage(dmg);
        }

        public async UniTask Show(List<BattleSystem.Damage> list)
        {
            foreach (BattleSystem.Damage dmg in list)
            {
                await ShowDamage(dmg);
            }
        }

        public async UniTask ShowDamage(BattleSystem.Damage dmg)
        {
            BattleSystem.Actor actor = dmg.target;
            // Hp already has the damage taken off, so the bar starts from Hp plus the value; e.g.
            // Hp 70 after 30 damage animates from 100 down to 70.
            int beforeHp = actor.battleStatus.Hp + dmg.value;
            int afterHp = actor.battleStatus.Hp;
            await actorsView.getActorView(actor).hpBar.ChangeHPBar(actor.battleStatus.MaxHp, beforeHp, afterHp);
            SetPosition(dmg.target);
            SetText(dmg.value.ToString());
            SetActive(true);
            soundEffect.callSE("ダメージ");
            // The net vertical change is zero: up 30, then five steps of -8 (-40), then up 10. The
            // text jumps and falls back to where SetPosition put it.
            rectTransform.position += new Vector3(0, 30);
            for (int i = 0; i < 5; i++)
            {
                await UniTask.Delay(10, DelayType.DeltaTime, PlayerLoopTiming.Update, new System.Threading.CancellationToken());
                rectTransform.position += new Vector3(0, -8);
            }
            rectTransform.position += new Vector3(0, 10);
            // The final number stays on screen for 900 ms of game time before it is hidden.
            await UniTask.Delay(900, DelayType.DeltaTime, PlayerLoopTiming.Update, new System.Threading.CancellationToken());
            SetActive(false);
        }
    }
}
