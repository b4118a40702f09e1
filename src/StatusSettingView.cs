/*
 * Lets the player spend experience on stats. Each StatusButton click charges a cost based on the
 * current stats, raises one stat by 1 and refreshes every label. Holding Escape destroys the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BattleSystem;
using RogueSystem;


public class StatusSettingView : MonoBehaviour
{
    [SerializeField] BattleSetting battleSetting;
    [SerializeField] List<StatusButton> statusButtons = new List<StatusButton>();
    [SerializeField] TMP_Text exp;

    void Start()
    {
        battleSetting.test();
        // Every click handler below captures this first member of the players team.
        Player player = battleSetting.players.allMember[0] as Player;
        UpdateText();

        foreach(var sb in statusButtons)
        {
            sb.button.onClick.AddListener(() =>
            {
                // The cost is (sum of the six stats / 4)² plus 1, with integer division before
                // squaring. Example: stats summing to 22 → 22 / 4 = 5 → 25 + 1 = 26. A click with
                // too little exp changes nothing.
                int needExp = (int)Math.Pow((player.status.Atk + player.status.Dfn + player.status.Matk + player.status.Mdfn + player.status.Hp + player.status.Sp) / 4, 2) + 1;
                if(player.exp < needExp)
                    return;
                player.exp -= needExp;

                switch(sb.type)
                {
                    case StatusType.Atk : player.status.Atk++; break;
                    case StatusType.Dfn : player.status.Dfn++; break;
                    case StatusType.Matk : player.status.Matk++; break;
                    case StatusType.Mdfn : player.status.Mdfn++; break;
                    case StatusType.HP : player.status.Hp++; break;
                    case StatusType.SP : player.status.Sp++; break;
                }
                UpdateText();
            });
        }
    }

    void UpdateText()
    {
        Player player = battleSetting.players.allMember[0] as Player;
        foreach(var sb in statusButtons)
        {
            switch(sb.type)
            {
                case StatusType.Atk : sb.tmp.text = $"{player.status.Atk}"; break;
                case StatusType.Dfn : sb.tmp.text = $"{player.status.Dfn}"; break;
                case StatusType.Matk : sb.tmp.text = $"{player.status.Matk}"; break;
                case StatusType.Mdfn : sb.tmp.text = $"{player.status.Mdfn}"; break;
                case StatusType.HP : sb.tmp.text = $"{player.status.Hp}"; break;
                case StatusType.SP : sb.tmp.text = $"{player.status.Sp}"; break;
            }
        }
        // The interpolated string keeps a literal dollar sign before the value.
        exp.text = $"${player.exp}";
    }

    void Update()
    {
        if(Input.GetKey(KeyCode.Escape))
        {
            Destroy(gameObject);
        }
    }
}

/// <summary>
/// Pairs a button with the label that shows its stat and the stat it raises.
/// </summary>
[System.Serializable]
public class StatusButton
{
    public Button button;
    public TMP_Text tmp;
    public StatusType type;
}
