/*
 * Runs a button menu that slides between two groups of child buttons. gotoNext moves the panel up
 * 100 units, swaps which buttons are interactable, selects the fourth button and swaps the next
 * arrow for the back arrow; gotoBack undoes each step and selects the first. SetFirstButton resets
 * the arrows and moves the panel back down if it is shifted. Start registers SetFirstButton on
 * every child button's click.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MoveCommand : MonoBehaviour
{
    [SerializeField] GameObject backcommand = default;
    [SerializeField] GameObject nextcommand = default;
    [SerializeField] GameObject Esccommand = default;
    /// <summary>
    /// The array is fetched again on each access, so it follows the current children. By default
    /// inactive ones are left out, and the order follows the hierarchy.
    /// </summary>
    Button[] buttons => gameObject.GetComponentsInChildren<Button>();
    bool ApperVector = true;
    bool movepos = false;
    private void Start()
    {
        SetFirstButton();

        nextcommand.GetComponent<Button>().onClick.AddListener(() => gotoNext());
        backcommand.GetComponent<Button>().onClick.AddListener(() => gotoBack());
        Esccommand.GetComponent<Button>().onClick.AddListener(() => SetFirstButton());

        foreach (var item in GetComponentsInChildren<Button>())
        {
            item.onClick.AddListener(() => { SetFirstButton(); });
            
        }
    }

    public async void gotoNext()
    {
        // Awaiting the tween holds the toggle until the relative 0.1 second move has finished.
        await gameObject.GetComponent<RectTransform>().DOAnchorPosY(+100, 0.1f).SetRelative();
        for (int i = 0; i < buttons.Length; i++)
        {
            // Flipping each flag swaps the interactable group with the disabled one.
            buttons[i].interactable = !buttons[i].interactable;
        }
        movepos = true;
        // Needs at least four buttons; SetFirstButton shows the next arrow only in that case.
        EventSystem.current.SetSelectedGameObject(buttons[3].gameObject);
        backcommand.SetActive(true);
        nextcommand.SetActive(false);

    }

    public async UniTask gotoBack()
    {
        await gameObject.GetComponent<RectTransform>().DOAnchorPosY(-100, 0.1f).SetRelative();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].interactable = !buttons[i].interactable;
        }
        
        movepos = false;
        EventSystem.current.SetSelectedGameObject(buttons[0].gameObject);
        backcommand.SetActive(false);
        nextcommand.SetActive(true);
    }

    public void SetFirstButton()
    {
        // With fewer than four buttons, neither arrow is shown.
        if (buttons.Length < 4)
        {
            nextcommand.SetActive(false);
            backcommand.SetActive(false);
        }
        else
        {
            nextcommand.SetActive(true);
            backcommand.SetActive(false);
        }
        if (movepos)
        {
            // The groups swap back as in gotoBack, unless a closing menu has already disabled them all.
            gameObject.GetComponent<RectTransform>().DOAnchorPosY(-100, 0.1f).SetRelative();
            bool open = System.Array.Exists(buttons, b => b.interactable);
            for (int i = 0; i < buttons.Length && open; i++)
            {
                buttons[i].interactable = !buttons[i].interactable;
            }
        }
        movepos = false;
    }

    public void DisableVector()
    {
        ApperVector = false;
        nextcommand.SetActive(false);
        backcommand.SetActive(false);
    }
}
