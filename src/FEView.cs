/*
 * Shows the round's field effect: its image as the icon, and the values of timeline.feIndex as
 * text in the effect's color. BattleManager calls Show each round after setting timeline.fe.
 */
using System.Collections.Generic;
using System.Linq;
using BattleSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FEView : MonoBehaviour
{
    [SerializeField]
    private Image FEIcon;
    [SerializeField]
    private TMP_Text timeText;
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Show(Timeline timeline)
    {
        FieldEffect fieldEffect = timeline.fe;
        FEIcon.sprite = Sprite.Create(fieldEffect.image, new Rect(0f, 0f, fieldEffect.image.width, fieldEffect.image.height), Vector2.zero);
        // Each value is shown plus one; for example, feIndex [0, 2] is displayed as "1, 3".
        List<int> progressTime = timeline.feIndex.ConvertAll<int>
                                           (x => x = x + 1);
        timeText.text = string.Join(", ", progressTime);
        timeText.color = fieldEffect.color;
    }
}
