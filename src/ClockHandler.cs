/*
 * Keeps three clock hands for the floor as positions 0 to 11. On start it creates them once if the
 * floor has none, and MoveClockHands shifts each hand by its own coefficient in the given
 * direction, wrapping around the dial.
 */
using RogueSystem;
using System.Collections.Generic;
using UnityEngine;

public class ClockHandler : MonoBehaviour
{
    private void Start()
    {
        if (Floor.GetClockHands() == null)
        {
            GenerateClockHands();
        }
    }

    private void GenerateClockHands()
    {
        //初期化
        List<int> basePositions = new List<int>();
        for (int i = 0; i < 12; i++)
        {
            basePositions.Add(i);
        }

        //基準針の決定
        int[] clockHands = new int[3];
        for (int i = 0; i < 3; i++)
        {
            // Draws without replacement, so the three hands start on distinct positions, for
            // example 7, 2 and 11.
            int randomValue = UnityEngine.Random.Range(0, basePositions.Count);
            clockHands[i] = basePositions[randomValue];
            basePositions.RemoveAt(randomValue);
        }

        //登録
        Floor.SetClockHands(clockHands);
    }

    /// <summary>
    /// 時計の針を移動させる
    /// </summary>
    /// <param name="timeDir">-1:rebirth, 0:Freeze, +1:Skip</param>
    public void MoveClockHands(int timeDir, int[] coef)
    {
        // Hand i moves timeDir * coef[i] steps, so coef needs at least three entries; a single
        // correction of 12 keeps each result in 0 to 11 as long as each move is at most 12 steps.
        var clockHands = Floor.GetClockHands();

        //基準針の移動
        for (int i = 0; i < 3; i++)
        {
            //通常移動
            clockHands[i] += timeDir * coef[i];
            //越えた時の挙動
            if (clockHands[i] < 0)
            {
                // For example, hand 1 moved by -3 gives -2, which becomes 10.
                clockHands[i] += 12;
            }
            else if (clockHands[i] >= 12)
            {
                // For example, hand 11 moved by +2 gives 13, which becomes 1.
                clockHands[i] -= 12;
            }
        }
        //登録
        Floor.SetClockHands(clockHands);
    }
}
