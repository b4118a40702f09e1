/*
 * Shows the Image on the first child while this object is selected in the EventSystem and hides it
 * on deselect, which gives the selection menu's buttons a highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

class UISelectCharacter : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    Image selectImage;
    
    void Start()
    {
        selectImage = transform.GetChild(0).GetComponent<Image>();
    }

    public void OnSelect(BaseEventData eventData)
    {
        // Guards against a select event that arrives before Start has run or a first child that
        // has no Image.
        if(selectImage != null)
        {
            selectImage.enabled = true;
        }

    }
    public void OnDeselect(BaseEventData eventData)
    {
        if(selectImage != null)
        {
            selectImage.enabled = false;
        }
    }

}
