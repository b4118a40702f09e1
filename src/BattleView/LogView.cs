/*
 * Battle message log that spawns one text object per message, pushes older entries up and keeps
 * only maxLogCount of them. Show awaits a fixed pause after each line, so callers can run messages
 * in sequence by awaiting it. Reset pushes blank lines into the log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cysharp.Threading.Tasks;

namespace BattleView
{
    public class LogView : MonoBehaviour
    {
        private List<GameObject> logList = new List<GameObject>();
        public TextMeshProUGUI logTMP;

        int maxLogCount = 1;
        [SerializeField] GameObject logtextfield;
        RectTransform rect;
        // Start is called before the first frame update
        void Start()
        {
            rect = GetComponent<RectTransform>();
        }

        public void Reset()
        {
            for (int i = 0; i < maxLogCount; i++)
            {
                Show("");
            }
        }

        public async UniTask Show(string logText)
        {
            Debug.Log(logText);
            GameObject log = GameObject.Instantiate(logtextfield, rect);
            logTMP = log.GetComponent<TextMeshProUGUI>();
            logTMP.text = logText;
            foreach (GameObject logField in logList)
            {
                // Existing entries move up 130 units before the new one is inserted at index 0, so
                // the newest line stays at the prefab's spawn spot.
                logField.transform.position += new Vector3(0, 130, 0);
            }
            logList.Insert(0, log);
            // With maxLogCount fixed at 1, the second message destroys the first, so only the
            // newest line is kept.
            if (logList.Count > maxLogCount)
            {
                GameObject.Destroy(logList[maxLogCount]);
                logList.RemoveAt(maxLogCount);
            }
            logTMP.maxVisibleCharacters = 1;
            for (int i = 1; i <= logText.Length; i++)
            {
                logTMP.maxVisibleCharacters = i;
            }
            // Each line stays 1.1 seconds; holding Return skips the pause.
            if (!Input.GetKey(KeyCode.Return))
                await UniTask.Delay(1100, DelayType.DeltaTime, PlayerLoopTiming.Update, new System.Threading.CancellationToken());
        }
    }
}
