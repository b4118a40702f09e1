/*
 * Shows a highlight image on a UI button while the EventSystem has it selected, and plays the 選択移動
 * sound through the BGM object on each selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ButtonMark : MonoBehaviour, ISelectHandler,IDeselectHandler
{
    //ボタンアニメーション実装（ひかってるアレ）
    private Image selectImage;
    // Start is called before the first frame update
    void Start()
    {
        // The highlight Image must sit on the second child.
        selectImage = this.transform.GetChild(1).GetComponent<Image>();
    }
    public  void OnSelect(BaseEventData eventData)
    {
        GameObject.Find("BGM").GetComponent<SoundEffect>().callSE("選択移動");
        selectImage.enabled = true;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        selectImage.enabled = false;
    }

}
