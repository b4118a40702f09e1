/*
 * Shows current SP with the highest SP passed in so far on the next line. maxSp starts at 0 and
 * only rises, so calls with 5 and then 3 show 5 over 5, then 3 over 5.
 */
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using BattleSystem;
using DG.Tweening;
using TMPro;

namespace BattleView
{
    public class SPView : MonoBehaviour
    {
        public TMP_Text SpUIText;
        int maxSp;

        void Start()
        {
            var SpUI = GetComponent<TMP_Text>();
        }

        public void SetSpUI(int sp)
        {
            if(maxSp < sp)
            {
                maxSp = sp;
            }
            SpUIText.text = string.Format("{0}\n {1}", sp, maxSp);
        }
    }
}
