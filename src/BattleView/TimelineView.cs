using System.Collections.Generic;
using UnityEngine;
using BattleSystem;
using Cysharp.Threading.Tasks;

namespace BattleView
{
	//タイムラインのviewコンポーネント。Taskのソートで入れ替わるごとにTaskを削除→挿入で行われる
	public class TimelineView : MonoBehaviour
	{
		[SerializeField] TaskView UITaskPrefab;
		private RectTransform rtf;
		List<TaskView> prefabs;
		int insertPrefabCount = 0;

		public void Start()
		{
			predictTasks = new List<Task>();
			rtf = this.GetComponent<RectTransform>();
			prefabs = new List<TaskView>();
		}
		private Timeline timeline;
		private int max = 200;
		public bool locked = false;
		private float scrollspeed = 8f;
		private List<Task> predictTasks;

		[SerializeField] public float baseY = 0;

		/// <summary>
		/// 現在の位置を1行目の位置に設定する。
		/// </summary>
		public void ResetPosition()
		{
			baseY = 0f;
		}

		/// <summary>
		/// UIを削除。
		/// </summary>
		private void DeletePrefabs()
		{
			foreach (TaskView tv in prefabs)
				tv.DestroyAsync();
			prefabs.Clear();
		}

		/// <summary>
		/// タイムラインの表示に関するデータをリセットする。
		/// </summary>
		/// <param name="player">UI表示基準の味方</param>
		/// <param name="timeline">表示するタイムライン</param>
		/// <param name="max">コマンド入力が回ってくるまでにかかる行動数の最大値</param>
		/// <returns></returns>
		public async UniTask ResetAsync(Player player, Timeline timeline, int max = 200)
		{
			this.timeline = timeline;
			// max keeps its previous value whenever the default 200 is passed, so a later reset
			// cannot set it back to 200.
			if (max != 200) this.max = max;
			DeletePrefabs();
			List<Task> list = new List<Task>(timeline.tasks.ToArray());
			// Orders others' tasks first, by descending cost, and the player's tasks last; the
			// rank in this list decides which of them are hidden.
			list.Sort((Task a, Task b) =>
			{
				if (a.user != player) {
					if (b.user != player) {
						return b.action.cost - a.action.cost;
					}
					else return -1;
				}
				else return 1;
			});
			for (int i = 0; i < timeline.tasks.Count; ++i) {
				// A task is hidden when its rank is at or beyond max, but the player's own tasks
				// are always shown.
				bool hide = this.max <= list.IndexOf(timeline.tasks[i]);
				if (timeline.tasks[i].user == player) hide = false;
				// Not awaited; focus is false, so no scrolling happens and rows are inserted one
				// after another.
				Insert(timeline.tasks[i], i, hide, false);
				// Waits five fixed steps between rows so that each insertion animates in turn.
				for (int j = 0; j < 5; j++) 
					await UniTask.WaitForFixedUpdate();
			}
			await UpdateFEAsync();
		}

		/// <summary>
		/// 画面のスクロールを多少滑らかにしている。
		/// </summary>
		public void FixedUpdate()
		{
			if (timeline == null) return;
			if (!locked && Input.GetKey(KeyCode.DownArrow))
				baseY += scrollspeed;
			if (!locked && Input.GetKey(KeyCode.UpArrow))
				baseY += -scrollspeed;
			if (!locked && Input.GetButton("DSL2")) {
				baseY += scrollspeed;
			}
			if (!locked && Input.GetButton("DSR2")) {
				baseY += -scrollspeed;
			}
			// Clamps scrolling to 0..(rows - 9) * 40, so nine 40-unit rows stay visible; with 12
			// rows the limit is 120. insertPrefabCount adds one row while an insertion is
			// focusing.
			baseY = Mathf.Max(Mathf.Min(baseY, (prefabs.Count + insertPrefabCount - 9) * 40), 0);
		}

		/// <summary>
		/// 指定したindexをTimelineViewの中央に移動します
		/// </summary>
		/// <param name="index">表示位置</param>
		/// <returns></returns>
		public async UniTask Focus(int index)
		{
			// A focus still running when the rows are reset ends, or it would fight the next one forever.
			while (index < prefabs.Count + insertPrefabCount && Focuscoroutine(index))
				await UniTask.Yield(PlayerLoopTiming.FixedUpdate);
		}
		private bool Focuscoroutine(int index)
		{

			// Scrolls until the row lies within the nine-row window; index 12 needs baseY at least
			// 160 and at most 480.
			if (baseY < (index - 8) * 40) {
				baseY += scrollspeed;
				return true;
			}
			if (baseY > (index) * 40) {
				baseY += -scrollspeed;
				return true;
			}
			return false;
		}

		/// <summary>
		/// TimelineViewを挿入する。
		/// </summary>
		/// <param name="task">挿入するTask</param>
		/// <param name="index">Timeline上の位置。</param>
		/// <param name="hide">内容を隠すかどうか</param>
		/// <param name="focus">挿入位置へスクロールするかどうか</param>
		public async UniTask Insert(Task task, int index, bool hide = false, bool focus = true)
		{
			if (focus) {
				GameObject.Find("BGM").GetComponent<SoundEffect>().callSE("timeline");
				insertPrefabCount = 1;
				await Focus(index);
			}
			TaskView view = Instantiate(UITaskPrefab, rtf).GetComponent<TaskView>();
			// SetTask reads prefabs.Count before the view is added to the list.
			view.SetTask(task, index, prefabs.Count + 1, hide);
			List<UniTask> list = new List<UniTask>();
			insertPrefabCount = 0;
			// Existing rows shift before the new view joins the list, so it does not react to its
			// own insertion.
			foreach (TaskView tv in prefabs)
				list.Add(tv.InsertedAsync(index));

			prefabs.Insert(index, view);
			await UniTask.WhenAll(list);
			await view.InsertAsync();
			await UpdateFEAsync();
		}
		/// <summary>
		/// Removes the specified task.
		/// </summary>
		/// <param name="task">削除するTask</param>
		/// <returns></returns>
		public async UniTask Remove(Task task)
		{
			TaskView UITask = null;
			// Without a break, the last match wins if one task appears twice.
			for (int j = 0; j < prefabs.Count; j++) {
				if (prefabs[j].GetTask() == task)
					UITask = prefabs[j];
			}
			if (UITask == null)
				return;
			prefabs.Remove(UITask);

			// The removal animation is started first and runs alongside the shifts of the
			// remaining rows.
			UniTask removal = UITask.RemoveAsync();
			List<UniTask> tasks = new List<UniTask>();

			foreach (TaskView tv in prefabs) {
				tasks.Add(tv.RemovedAsync(UITask.number));
			}
			foreach (UniTask t in tasks) {
				await t;
			}
			await removal;
			Destroy(UITask.gameObject);
			await UpdateFEAsync();
		}

		public async UniTask PickAsync(Task task)
		{
			await Focus(GetPrefabIndex(task));
			// The row is found again: the turn may have ended, and the rows been reset, before the focus did.
			int index = GetPrefabIndex(task);
			if (index < 0)
				return;
			GameObject.Find("BGM").GetComponent<SoundEffect>().callSE("フォーカスタイムライン");
			await prefabs[index].PickAsync();
		}
		public async UniTask ReplaceAsync(Task task1, Task task2)
		{
			int n1 = GetPrefabIndex(task1);
			int n2 = GetPrefabIndex(task2);
			// Both indices are taken before any change, so each task is reinserted at the other's
			// former slot. task1 is made the earlier row, so the second Remove, which takes the last
			// match, finds task2's old row.
			if (n1 > n2) (task1, task2, n1, n2) = (task2, task1, n2, n1);
			await Remove(task1);
			await Insert(task2, n1);
			await Remove(task2);
			await Insert(task1, n2);
		}
		public async UniTask UnpickAsync(Task task)
		{
			int index = GetPrefabIndex(task);
			await prefabs[index].UnpickAsync();
		}
		public async UniTask SousaiAsync(Task task)
		{
			int index = GetPrefabIndex(task);
			await prefabs[index].SousaiAsync();
		}
		public async UniTask DeadAsync(Task task)
		{
			int index = GetPrefabIndex(task);
			await prefabs[index].DeadAsync();
		}
		private int GetPrefabIndex(Task task)
		{
			for (int i = 0; i < prefabs.Count; i++) {
				if (prefabs[i].GetTask() == task) {
					return i;
				}
			}
			return -1;
		}

		public async UniTask Predict(Action action, Actor player, Team enemies)
		{
			// Removal of earlier predictions starts before the new one is inserted, and is awaited
			// after it.
			UniTask end = EndPredict();
			Task task = new Task(action, player, player, null, enemies);
			predictTasks.Add(task);
			for (int i = 0; i < timeline.tasks.Count; i++) {
				// The prediction goes before the first task whose time is below the player's Sp,
				// or at the end if none is.
				if (timeline.tasks[i].time < player.battleStatus.Sp) {
					await Insert(task, i);
					// EndPredict found no row while this one was still focusing, so it goes now.
					if (!predictTasks.Contains(task)) await Remove(task);
					await end;
					return;
				}
			}
			await Insert(task, prefabs.Count);
			if (!predictTasks.Contains(task)) await Remove(task);
			await end;
		}

		public async UniTask EndPredict()
		{
			List<UniTask> tasks = new List<UniTask>();
			foreach (Task t in predictTasks)
				tasks.Add(Remove(t));
			// Clearing is safe because every Remove call has already been started.
			predictTasks.Clear();
			foreach (UniTask t in tasks)
				await t;
		}

		public async UniTask UpdateFEAsync()
		{
			List<UniTask> list = new List<UniTask>();
			foreach (TaskView tv in prefabs) {
				if (timeline.IsFieldEffect(tv.GetTask())) {
					// Only the task that holds the field effect gets timeline.fe; every other row
					// is given null.
					list.Add(tv.UpdateFEAsync(timeline.fe));
				}
				else {
					list.Add(tv.UpdateFEAsync(null));
				}
			}
			await UniTask.WhenAll(list);
		}
	}

}
