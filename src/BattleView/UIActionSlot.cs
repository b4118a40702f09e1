/*
 * Shows the player's action choices as buttons on a canvas. Start collects each child under the
 * Commands path that has a Button, routes its click to the SelectAction object's selectButton and
 * leaves it non-interactable; SetOptions then labels and colors those buttons from an action list,
 * and setActive shows or hides the canvas. SetOptions relies on Start having filled command first.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BattleSystem;


namespace BattleView
{
	//自分のターン中にSpace押下で現れる攻撃、防守、踏、術、特UIのコンポーネント。
	//Buildメソッドが呼ばれた時に挙動とUIが更新される。
	public class UIActionSlot : MonoBehaviour
	{
		Canvas canvas;
		public List<Button> command;
		public List<TextMeshProUGUI> CommandText;
		private Action action;
		public string ActiveColor = "#dfbc75";
		public string InactiveColor = "#555555";

		public void Start()
		{
			UISelectAction main = GameObject.Find("SelectAction").GetComponent<UISelectAction>();
			command = new List<Button>();
			canvas = this.GetComponent<Canvas>();
			for (int i = 0; i < transform.Find("Mask/GameObject/BackGround/Commands").childCount; ++i) {
				Button button = transform.Find("Mask/GameObject/BackGround/Commands").GetChild(i).GetComponent<Button>();
				TextMeshProUGUI text = transform.Find("Mask/GameObject/BackGround/Commands").GetChild(i).GetComponent<TextMeshProUGUI>();
				if (button) {
					button.onClick.AddListener(main.selectButton);
					button.interactable = false;
					command.Add(button);
					CommandText.Add(text);
				}
			}
		}

		/// <summary>
		/// actionsSlotで指定した行動一覧を表示する。
		/// 行動時に<see cref="Player"/>が持つSPでは足りないものは色がグレーになる。
		/// </summary>
		/// <param name="slot"></param>
		public void SetOptions(List<Action> slot, Player player, Team enemies)
		{
			// slot must have no more entries than command holds, or command[i] throws.
			for (int i = 0; i < slot.Count; ++i) {
				if (i < slot.Count) {
					command[i].gameObject.SetActive(true);
					TMP_Text text = command[i].GetComponentInChildren<TMP_Text>();
					ActionButtonView button = command[i].GetComponent<ActionButtonView>();
					// The penalty raises the price: with Sp 10, cost 8 and costPenalty 3, 10 < 11,
					// so the button is marked inactive and grayed.
					if (player.battleStatus.Sp >= slot[i].cost + player.battleStatus.costPenalty) {
						button.active = true;
						// If the color string fails to parse, the text keeps its previous color.
						if (ColorUtility.TryParseHtmlString(ActiveColor, out Color color)) {
							text.color = color;
						}
					}
					else {
						button.active = false;
						if (ColorUtility.TryParseHtmlString(InactiveColor, out Color color)) {
							text.color = color;
						}
					}
					text.text = slot[i].name;
					button.action = slot[i];
					button.setActors(player, enemies);
				}
			}

			// Surplus buttons are hidden, so a later call with a longer slot list shows them again.
			for (int i = command.Count - 1; i >= slot.Count; i--) {
				command[i].gameObject.SetActive(false);
			}
		}

		public void setActive(bool active)
		{
			// Only the canvas is turned off, so the GameObject and its scripts keep running while
			// hidden.
			this.canvas.enabled = active;
		}
	}
}
