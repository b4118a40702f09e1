/*
 * Plays the battle-analysis intro: instantiates a prefab under the UI object, slides three banners
 * left in two half-second steps, then destroys the panel and banners. BattleManager awaits this
 * before changing the music.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cysharp.Threading.Tasks;
public class SentoKaiseki : MonoBehaviour
{
    [SerializeField]
    private GameObject kaisekiCanvas; 

    public async UniTask KaisekiStart()
    {
        GameObject kaisekiO = Instantiate(kaisekiCanvas, GameObject.Find("UI").transform);

        var panel = kaisekiO.transform.Find("Panel").gameObject;
        var kaiseki = kaisekiO.transform.Find("解析開始").GetComponent<RectTransform>();
        var kaiseki2 = kaisekiO.transform.Find("解析2").GetComponent<RectTransform>();
        var kaiseki3 = kaisekiO.transform.Find("解析3").GetComponent<RectTransform>();
        // 解析3 starts centered, and 解析開始 and 解析2 wait 1000 and 2000 units to the right; each step
        // moves all three 1000 left together.
        kaiseki.anchoredPosition = new Vector3(1000, 0, 0);
        kaiseki2.anchoredPosition = new Vector3(2000, 0, 0);
        kaiseki3.anchoredPosition = new Vector3(0, 0, 0);
        await DOTween.Sequence().Append(kaiseki3.DOAnchorPosX(-1000, 0.5f))
            .Join(kaiseki.DOAnchorPosX(0, 0.5f))
            .Join(kaiseki2.DOAnchorPosX(1000, 0.5f));
        // Keeps 解析開始, now centered, on screen for half a second before the second slide.
        await UniTask.Delay(500);
        await DOTween.Sequence().Append(kaiseki3.DOAnchorPosX(-2000, 0.5f))
            .Join(kaiseki.DOAnchorPosX(-1000, 0.5f))
            .Join(kaiseki2.DOAnchorPosX(0, 0.5f));
        await UniTask.Delay(100);
        Destroy(panel);
        Destroy(kaiseki.gameObject);
        Destroy(kaiseki2.gameObject);
        Destroy(kaiseki3.gameObject);
    }
}
