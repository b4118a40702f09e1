/*
 * Character selection screen. It creates one button per player record under the "player" object,
 * shows the name and type of the record at the current index, and moves that index one step per
 * press of left or right. A click loads the battle scene and adds a Player built from the selected
 * record to the BattleSetting team.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BattleSystem;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

class SelectMenu : MonoBehaviour
{
    [SerializeField] GameObject CharacterPrefab;    
    private GameObject CharacterParent;
    List<PlayerData> Players = new List<PlayerData>();
    List<Button> PlayerObjects = new List<Button>();
    /// <summary>
    /// Each flag is cleared while its direction is held and set again on release, so holding a key
    /// moves the selection only one step.
    /// </summary>
    bool leftflag = true;
    bool rightflag = true;
    /// <summary>
    /// Current selection, kept within 0 to PlayerObjects.Count-1 and used both for the shown text
    /// and for the player added to the team.
    /// </summary>
    int index = 0;
    TextMeshProUGUI playerName, playerType, playerExplanation;
    private string targetSceneName = "BatteScene";

    /// <summary>
    /// playerを選択する時に使用する
    /// </summary>
    List<string> typeList = new List<string>();
    [SerializeField] List<GameObject> PlayerObj;
    public BattleSetting team;

    void Start()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;
        // Starts a fresh team, so a later BattleSetting.test keeps it and only adds skills and
        // items to it.
        team.players = new Team();
        CharacterParent = GameObject.Find("player");
        Players = PlayerList._List;
        // The order matters: the buttons need Players to be set first, and Update needs the text
        // fields that are found next.
        setCharacterData();
        getObjects();
        SetListeners();
        typeList.Add("格闘タイプ");
        typeList.Add("魔法タイプ");
        // Pads the type labels so typeList[index] exists for every record; only the first two
        // records get real labels.
        while (typeList.Count < Players.Count)
        {
            typeList.Add("仮タイプ");
        }
    }

    void SetListeners()
    {
        for (var i = 0; i < PlayerObjects.Count; i++)
        {
            PlayerObjects[i].onClick.AddListener(TaskOnClick);
        }

    }
    public void moveToScene()
    {
        SceneManager.LoadScene(targetSceneName);
        // LoadScene completes on the next frame, so the member is added to the team before the new
        // scene starts.
        Player p = new Player(PlayerList._List[index]);
        team.players.addMember(p);
    }
    /// <summary>
    /// Ignores which button was clicked and uses index, which Update keeps selected.
    /// </summary>
    void TaskOnClick()
    {
        moveToScene();
    }


    void Update()
    {
        // Refreshes the text and the selection every frame, so the highlighted button always
        // follows index.
        setCharacter(Players);
        changeSelectedButton(index);

        // Only a full deflection, exactly -1 or +1, counts as a press.
        float dpadHorizontal = Input.GetAxis("DSLR");

        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || dpadHorizontal == -1)
        {
            if (leftflag)
            {
                leftflag = false;
                if (index > 0)
                {
                    index--;
                }
            }
        }
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || dpadHorizontal == +1)
        {
            if (rightflag)
            {
                rightflag = false;
                if (index < PlayerObjects.Count - 1)
                {
                    index++;
                }
            }
        }
        if (!Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.A) && dpadHorizontal != -1)
        {
            leftflag = true;
        }
        if (!Input.GetKey(KeyCode.RightArrow) && !Input.GetKey(KeyCode.D)&& dpadHorizontal != +1)
        {
            rightflag = true;
        }
    }

    void setCharacter(List<PlayerData> players) {
        playerName.text = players[index].name;
        playerType.text = typeList[index];
    }
    void changeSelectedButton(int buttonIndex)
    {
        PlayerObjects[buttonIndex].Select();
    }


    void setCharacterData() {
        for (int i = 0; i < Players.Count; i++)
        {
            GameObject clone = Instantiate(CharacterPrefab) as GameObject;
            PlayerObjects.Add(clone.GetComponent<Button>());
            clone.transform.parent = CharacterParent.transform;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            PlayerObjects[i].GetComponent<Image>().sprite = Sprite.Create(Players[i].image, new Rect(0f, 0f, Players[i].image.width, Players[i].image.height), Vector2.zero);
            // Uses integer spacing of 1200/(2n), starting at 750 minus half the total width. For n
            // = 3 the spacing is 200 and the start is 750 - 300 = 450, so the buttons sit at x
            // 450, 650 and 850, at y 350.
            clone.GetComponent<RectTransform>().anchoredPosition = new Vector2(750 - Players.Count * (1200 / (2 * Players.Count)) / 2 + i * (1200 / (2 * Players.Count)), 350);
        }
    }

    void getObjects()
    {
        playerName = GameObject.Find("name").GetComponent<TextMeshProUGUI>();
        playerType = GameObject.Find("type").GetComponent<TextMeshProUGUI>();
        playerExplanation = GameObject.Find("explanation").GetComponent<TextMeshProUGUI>();

    }
}
