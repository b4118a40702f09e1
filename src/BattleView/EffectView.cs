/*
 * Plays a named particle effect at a target actor, or at one fixed point when all enemies are hit,
 * and waits out its duration.
 */
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

namespace BattleView
{
    public class EffectView : MonoBehaviour
    {
        private AllActorsView ActorsView;

        public void Start()
        {
            ActorsView = GameObject.Find("3D").GetComponent<AllActorsView>();
        }

        public async UniTask Show(BattleSystem.Actor target, string effectName, bool allEnemies = false)
        {
            //EffectListからActionの名前にあったエフェクトを引き出し
            //エフェクトを再生
            if(Input.GetKey(KeyCode.Return))
            {
                // Holding Return skips the effect, so nothing is spawned and there is no wait.
                return;
            }
            ParticleSystem newParticle = EffectList.getData(effectName);
            if (newParticle == null)
            {
                // An unknown effect name spawns nothing and returns at once.
                return;
            }
            Vector3 vec;
            if (allEnemies == true)
            {
                vec = new Vector3(-0.5f, 0.2f, 7f);
            }
            else
            {
                vec = ActorsView.getActorView(target).position;
            }
            ParticleSystem particle = Instantiate(newParticle);
            particle.transform.position += vec;
            // The wait is the particle system's main duration in milliseconds, floored; e.g. 1.25
            // s waits 1250 ms.
            await UniTask.Delay((int)Mathf.Floor(particle.main.duration * 1000));
        }
    }
}
