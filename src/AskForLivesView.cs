/*
 * Lists Facebook friends who can be asked for a life now, lets the player pick them, and sends one
 * ask-for-lives request to the picked ids. Show resets state and creates a fiber over DoUpdate,
 * which Update steps each frame. When the friend fetch ends, UpdateList builds one cell per user
 * and AlignItems places the cells. Cells report selection changes to HandleItemSelectedChanged,
 * which keeps selectedUsers current and flags the count label. A successful send closes the view
 * through CloseClicked.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

public class AskForLivesView : View, IGameView {
	public UIScrollableHorizontalPanelBase scrollPanel;

	public UnityEngine.GameObject itemPrefab;

	public UnityEngine.GameObject spinner;

	public UILabel selectButtonLabel;
	public UnityEngine.GameObject selectButtonCheck;

	public UILabel friendCountLabel;

	/// <summary>
	/// Dirty flag, so the count label is rewritten at most once per frame, in Update, however many
	/// cells change in between.
	/// </summary>
	private bool friendCountNeedRefresh;
	private Game game;

	#region public

	#region AskForLivesView interface

	/// <summary>
	/// Must run before Show: it creates the collections the other methods use, and it hides the
	/// prefab so only instantiated copies appear.
	/// </summary>
	public void Initialize(GameMenu gameMenu) {
		game = gameMenu.Game;
		items = new List<AskForLivesCell>();
		itemPrefab.SetActive(false);
		users = new List<FacebookUser>();
		selectedUsers = new HashSet<string>();
	}

	#endregion

	public bool Finished => finished;

	public void Show() {
		finished = false;

		// The fiber is stepped from this view's Update, so DoUpdate advances one step per frame.
		updateFiber = new Fiber(DoUpdate(), FiberBucket.Manual);

		// Starts in the 'Deselect All' state to match CreateItem, which marks every new cell
		// selected.
		selectButtonSelected = true;
		selectedUsers.Clear();
		UpdateSelectButton();

		friendCountNeedRefresh = true;

		// Removes the previous showing's cells; the list is rebuilt only when DoUpdate finishes.
		ClearList();

		ControllerInputManager.Instance.RefreshGroups();
	}

	#endregion

	#region private

	#region AskForLivesView implementation

	/// <summary>
	/// SendLives also calls this after a successful send; terminating the fiber stops a friend
	/// fetch that is still running.
	/// </summary>
	private void CloseClicked(UIEvent e) {
		finished = true;
		if (updateFiber != null) {
			updateFiber.Terminate();
		}
	}

	#endregion

	#region Unity lifecycle

	private void Update() {
		if (updateFiber != null) {
			updateFiber.Step();
		}

		if (friendCountNeedRefresh) {
			friendCountNeedRefresh = false;
			friendCountLabel.text = selectedUsers.Count.ToString();
		}
	}

	#endregion

	#region Coroutines
	/// <summary>
	/// Runs only while the Facebook session is valid; otherwise the list stays empty. The spinner
	/// goes once the update ends, also when the cached friend list comes back null.
	/// </summary>
	private IEnumerator DoUpdate() {
		if (game.Director.FacebookClient.IsSessionValid) {
			users.Clear();
			selectedUsers.Clear();
			spinner.SetActive(true);
			// The inner enumerator is stepped by hand and each of its yields is passed up, so the
			// fetch runs inside this fiber; its error callback ignores errors.
			var ie = game.Director.FacebookClient.UpdateCachedFriends(err => { });
			while (ie.MoveNext()) {
				yield return ie.Current;
			}

			if (game.Director.FacebookClient.CachedFriends != null) {
				users.AddRange(game.Director.FacebookClient.CachedFriends);
				// Walks backwards so RemoveAt does not shift entries not yet visited; friends with
				// seconds still left before their next ask are dropped.
				for (var i = users.Count - 1; i >= 0; --i) {
					if (game.Director.FacebookRequestManager.TimeToNextAskForLife(users[i].Id).TotalSeconds >
					    0) {
						users.RemoveAt(i);
					}
				}

				// Friends with a cloud user come first, ordered by display name; friends without
				// one go last and compare equal to each other.
				users.Sort((a, b) => {
					var cloudUserA = game.Director.CloudClient.GetUserForFacebookId(a.Id);
					var cloudUserB = game.Director.CloudClient.GetUserForFacebookId(b.Id);

					if (cloudUserA == null && cloudUserB == null) {
						return 0;
					}

					if (cloudUserA != null && cloudUserB == null) {
						return -1;
					}

					if (cloudUserA == null && cloudUserB != null) {
						return 1;
					}

					return cloudUserA.DisplayName.CompareTo(cloudUserB.DisplayName);
				});

				// Caps the list at 50 by removing from the end, so friends without a cloud user
				// are cut first; 70 eligible friends leave the first 50.
				while (users.Count > 50) {
					users.RemoveAt(users.Count - 1);
				}
			}

			spinner.SetActive(false);
			UpdateList();
		}
	}

	#endregion

	#region Scrolling Options Methods

	private void UpdateList() {
		ClearList();

		foreach (var item in users) {
			var cell = CreateItem(item);
			if (cell != null) {
				items.Add(cell);
			}
		}

		AlignItems();
	}

	private AskForLivesCell CreateItem(FacebookUser facebookUser) {
		if (facebookUser == null) {
			return null;
		}

		var go = (UnityEngine.GameObject)Object.Instantiate(itemPrefab);
		var components = go.GetComponentsInChildren<Collider>(true);
		for (var i = 0; i < components.Length; i++) {
			components[i].enabled = true;
		}
		go.SetActive(true);
		go.transform.parent = scrollPanel.ScrollRoot;

		var cell = go.GetComponent<AskForLivesCell>();
		cell.Initialize(facebookUser);
		// The handler is attached before Selected is set, so a change event from that assignment
		// reaches selectedUsers.
		cell.SelectedChanged += HandleItemSelectedChanged;
		cell.Selected = true;

		return cell;
	}

	private void ClearList() {
		foreach (var item in items) {
			// Unsubscribing before Destroy keeps a destroyed cell from calling back into this
			// view.
			item.SelectedChanged -= HandleItemSelectedChanged;
			Object.Destroy(item.gameObject);
		}
		items.Clear();
	}

	private void HandleItemSelectedChanged(AskForLivesCell obj) {
		if (obj.Selected) {
			selectedUsers.Add(obj.FacebookUser.Id);
		} else {
			selectedUsers.Remove(obj.FacebookUser.Id);
		}

		friendCountNeedRefresh = true;
	}

	/// <summary>
	/// Lays the cells out in two columns. Width is twice the widest cell, and height grows by one
	/// row per even index. For example, 5 items of height 100 give 300, which is then raised to at
	/// least the panel height.
	/// </summary>
	private void AlignItems() {
		if (items.Count == 0) {
			return;
		}

		var size = new Vector2(0, 0);
		for (var index = 0; index < items.Count; index++) {
			var item = items[index];
			size.x = Mathf.Max(size.x, item.container.size.x * 2);

			if (index % 2 == 0) {
				size.y += item.container.size.y;
			}
		}

		size.y = Mathf.Max(size.y, scrollPanel.size.y);

		// With cell width w the content is 2w wide, so the columns centre at w/2 and 3w/2; y
		// starts half a cell below the top and drops one cell height after each odd index, so each
		// pair shares a row.
		var position = new Vector3(size.x * .5f - items[0].container.size.x * .5f, size.y -
				items[0].container.size.y * .5f, 0);
		var xPosition = position.x;
		for (var index = 0; index < items.Count; index++) {
			var item = items[index];
			position.x = index % 2 == 0
				? xPosition
				: xPosition + item.container.size.x;
			item.transform.localPosition = position;

			if (index % 2 != 0) {
				position += new Vector3(0, -item.container.size.y, 0);
			}
		}

		scrollPanel.SetTotalContentSize(size.x, size.y);

		if (rememberedScrollOffset != null) {
			scrollPanel.SetScroll(rememberedScrollOffset.Value);
		} else {
			// Without a remembered offset the scroll is set to minus the overflow: 300 of content
			// in a 200-high panel gives (0, -100).
			scrollPanel.SetScroll(new Vector2(0, -(size.y - scrollPanel.size.y)));
		}
	}

	#endregion

	#region SelectButton

	private void SelectClicked(UIEvent e) {
		// selectedUsers is not touched here; it changes only through each cell's SelectedChanged
		// handler.
		selectButtonSelected = !selectButtonSelected;

		foreach (var item in items) {
			item.Selected = selectButtonSelected;
		}

		UpdateSelectButton();
	}

	private void UpdateSelectButton() {
		selectButtonLabel.text = selectButtonSelected
			? "Deselect All"
			: "Select All";

		selectButtonCheck.gameObject.SetActive(selectButtonSelected);
	}

	#endregion

	#region SendButton

	private void SendClicked(UIEvent e) {
		if (selectedUsers == null) {
			return;
		}

		if (selectedUsers.Count == 0) {
			return;
		}

		if (sending) {
			return;
		}

		FiberCtrl.Pool.Run(SendLives());
	}

	private IEnumerator SendLives() {
		sending = true;

		// Snapshot of the selected ids, taken before the request is yielded.
		var facebookIds = new List<string>();
		foreach (var id in selectedUsers) {
			facebookIds.Add(id);
		}

		object error = null;
		yield return game.Director.FacebookRequestManager.SendAskForLives(facebookIds, err => {
			error = err;
			if (err == null) {
				CloseClicked(default(UIEvent));
			}
		});
		// A 'cancelled' error shows no message; any error leaves the view open, because only a
		// null error closes it.
		if (error != null && error.ToString() != "cancelled") {
			var mb = game.Director.Game.GameMenu.OverlayViews.PushView<MessageBoxView>();
			mb.ShowMessage("Ask for lives failed", null, null);
		}

		sending = false;
	}

	#endregion



	#region VARIABLES

	#region finish

	private bool finished;

	#endregion

	#region update

	private Fiber updateFiber;

	#endregion

	#region options

	private List<FacebookUser> users;
	private HashSet<string> selectedUsers;

	private bool selectButtonSelected;

	private List<AskForLivesCell> items;
	private Vector2? rememberedScrollOffset;

	#endregion


	#region send

	private bool sending;

	#endregion

	#endregion

	#endregion
}
