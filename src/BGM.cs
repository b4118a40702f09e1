/*
 * Sets the background music on a child CRI Atom source for a player, a game over or a victory by
 * changing its cue, volume and play state. Each method looks the source up again and, having no
 * await, finishes synchronously.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleSystem;
using CriWare;
using Cysharp.Threading.Tasks;

public class BGM : MonoBehaviour
{
    [SerializeField] List<string> BGMs = new List<string>();

    public async UniTask SetBGM(Player player)
    {
        CriAtomSource bgm = GetComponentInChildren<CriAtomSource>();
        // Only two player names start music: the first plays BGMs[0] at half volume and the second
        // plays BGMs[1] at full volume. Any other name leaves the source as it was.
        switch(player.name)
        {
            case "リファルス" : 
                Debug.Log(BGMs[0]);
                bgm.cueName = BGMs[0];
                bgm.volume = 0.5f;
                bgm.Play();
            break;
            case "ウィッカ" : 
                Debug.Log(BGMs[1]);
                bgm.cueName = BGMs[1];
                bgm.volume = 1.0f;
                bgm.Play();
            break;
        }
    }

    public async UniTask gameoverBGM()
    {
        CriAtomSource bgm = GetComponentInChildren<CriAtomSource>();
        bgm.Stop();
        bgm.cueName = "gameover";
        bgm.volume = 1.0f;
        bgm.Play();
    }

    public async UniTask victoryBGM()
    {
        CriAtomSource bgm = GetComponentInChildren<CriAtomSource>();
        bgm.Stop();
        bgm.cueName = "victory";
        bgm.volume = 0.2f;
        bgm.Play();
    }
}
