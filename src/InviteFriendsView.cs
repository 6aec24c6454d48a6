/*
 * Lists Facebook friends who are off invite cooldown and have no cloud user, lets the player pick
 * them, and sends invites in batches, crediting coins per friend. Show resets the selection and
 * the reward label and creates a fiber over DoUpdate that Update steps each frame. DoUpdate
 * fetches, filters and sorts the friends, selects them all, and then resets the virtual scroll
 * list. The list binds rows through ItemCreated, which takes each row's checked state from
 * selectedUsers, so the selection lives in that set rather than in the cells.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

public class InviteFriendsView : View, IGameView {
	public UnityEngine.GameObject itemPrefab;
	public UIScrollableHorizontalPanelBase scrollPanel;
	public UnityEngine.GameObject spinner;

	public UILabel selectButtonLabel;
	public UnityEngine.GameObject selectButtonCheck;

	public UILabel friendCountLabel;

	public UILabel rewardPerFriendLabel;

	private bool friendCountNeedRefresh;
	private Game game;

	#region public

	#region InviteFriendsView interface

	public void Initialize(GameMenu gameMenu) {
		game = gameMenu.Game;

		itemPrefab.SetActive(false);
		users = new List<FacebookUser>();
		selectedUsers = new HashSet<string>();
		virtualScrollList = new VirtualScrollList();
		virtualScrollList.Initialize(scrollPanel, itemPrefab, 3);
		// Created and deleted hooks are paired: the handler subscribed when an element is bound is
		// removed when it is released.
		virtualScrollList.ElementCreated = ItemCreated;
		virtualScrollList.ElementDeleted = ItemDeleted;
	}

	#endregion

	public bool Finished => finished;

	public void Show() {
		finished = false;

		updateFiber = new Fiber(DoUpdate(), FiberBucket.Manual);

		selectButtonSelected = true;
		selectedUsers.Clear();
		UpdateSelectButton();

		friendCountNeedRefresh = true;

		// Lays out whatever is already in users with an empty selection, until DoUpdate replaces
		// the list.
		RefreshList();

		// Falls back to 50 coins per invite when no configuration is loaded.
		coinsPerInvite = game.Director.ConfigurationManager.Config != null
			? game.Director.ConfigurationManager.Config.CoinsPerInvite
			: 50;
		rewardPerFriendLabel.text = $"+{coinsPerInvite}";
		rewardPerFriendLabel.ForceUpdate();

		ControllerInputManager.Instance.RefreshGroups();
	}

	#endregion

	#region private

	#region InviteFriendsView implementation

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
			// The label shows coins to be earned, not friends picked: 4 selected at 50 per invite
			// reads +200.
			friendCountLabel.text = $"+{GetReward(selectedUsers.Count)}";
		}
	}

	#endregion

	public int GetReward(int invites) {
		return coinsPerInvite * invites;
	}

	#region Coroutines

	private IEnumerator DoUpdate() {
		if (game.Director.FacebookClient.IsSessionValid) {
			users.Clear();
			selectedUsers.Clear();
			RefreshList();
			spinner.SetActive(true);

			var ie = game.Director.FacebookClient.UpdateCachedFriends(err => { });
			while (ie.MoveNext()) {
				yield return ie.Current;
			}

			if (game.Director.FacebookClient.CachedFriends != null) {
				users.AddRange(game.Director.FacebookClient.CachedFriends);
				for (var i = users.Count - 1; i >= 0; --i) {
					if (game.Director.FacebookRequestManager.TimeToNextInvite(users[i].Id).TotalSeconds >
					    0) {
						users.RemoveAt(i);
					}
				}

				// Friends who already have a cloud user are dropped.
				for (var i = users.Count - 1; i >= 0; --i) {
					var cloudUser = game.Director.CloudClient.GetUserForFacebookId(users[i].Id);
					if (cloudUser != null) {
						users.RemoveAt(i);
					}
				}

				// Users without a cloud user come first in descending first-name order; those with
				// one follow in descending display-name order.
				users.Sort((a, b) => {
					var cloudUserA = game.Director.CloudClient.GetUserForFacebookId(a.Id);
					var cloudUserB = game.Director.CloudClient.GetUserForFacebookId(b.Id);

					if (cloudUserA == null && cloudUserB == null) {
						return b.FirstName.CompareTo(a.FirstName);
					}

					if (cloudUserA != null && cloudUserB == null) {
						return 1;
					}

					if (cloudUserA == null && cloudUserB != null) {
						return -1;
					}

					return cloudUserB.DisplayName.CompareTo(cloudUserA.DisplayName);
				});

				// Every remaining friend starts selected, matching selectButtonSelected being set
				// true in Show.
				for (var i = 0; i < users.Count; ++i) {
					selectedUsers.Add(users[i].Id);
				}
			}

			spinner.SetActive(false);

			// Resetting the list after selectedUsers is filled makes the new rows come up checked.
			RefreshList();
		}
	}

	#endregion

	#region Scrolling Options Methods

	private void RefreshList() {
		virtualScrollList.Clear();
		virtualScrollList.SetItemsCount(users.Count);
		virtualScrollList.ScrollToTop();
	}

	private void ItemCreated(UnityEngine.GameObject gameObject, int index) {
		// An index outside users leaves the element unbound.
		if (index < 0) {
			return;
		}

		if (index >= users.Count) {
			return;
		}

		var cell = gameObject.GetComponent<AskForLivesCell>();
		gameObject.GetComponent<Collider>().enabled = true;

		var user = users[index];

		cell.Initialize(user);
		cell.SelectedChanged += HandleItemSelectedChanged;
		// The checked state comes from selectedUsers, so a row keeps its state when its element is
		// bound again.
		cell.Selected = selectedUsers.Contains(user.Id);
	}

	private void ItemDeleted(UnityEngine.GameObject gameObject, int index) {
		var cell = gameObject.GetComponent<AskForLivesCell>();

		cell.SelectedChanged -= HandleItemSelectedChanged;
	}

	private void HandleItemSelectedChanged(AskForLivesCell obj) {
		if (obj.Selected) {
			selectedUsers.Add(obj.FacebookUser.Id);
		} else {
			selectedUsers.Remove(obj.FacebookUser.Id);
		}

		friendCountNeedRefresh = true;
	}

	#endregion

	#region SelectButton

	private void SelectClicked(UIEvent e) {
		selectButtonSelected = !selectButtonSelected;

		// Edits selectedUsers directly, so rows without a bound element are covered too;
		// RefreshItems follows for the rows that are bound.
		if (!selectButtonSelected) {
			selectedUsers.Clear();
		} else {
			for (var i = 0; i < users.Count; ++i) {
				selectedUsers.Add(users[i].Id);
			}
		}

		virtualScrollList.RefreshItems();

		UpdateSelectButton();
	}

	private void UpdateSelectButton() {
		selectButtonLabel.text = selectButtonSelected
			? Language.Get("DESELECT_ALL")
			: Language.Get("SELECT_ALL");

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

		if (inviting) {
			return;
		}

		FiberCtrl.Pool.Run(InviteFriends());
	}

	private IEnumerator InviteFriends() {
		inviting = true;
		spinner.SetActive(true);

		// The OnExit yielded here holds the reset of inviting and the spinner; inviting is also
		// cleared at the end.
		yield return new Fiber.OnExit(() => {
			inviting = false;
			spinner.SetActive(false);
		});

		var anyErrorOccurred = false;
		var facebookIdsLeftToInvite = new List<string>();
		foreach (var id in selectedUsers) {
			facebookIdsLeftToInvite.Add(id);
		}

		var facebookIdsThisBatch = new List<string>();
		while (true) {
			facebookIdsThisBatch.Clear();
			// Pops ids from the end into batches of at most 50, so 120 selected ids go out as 50,
			// 50 and 20.
			while (facebookIdsLeftToInvite.Count > 0) {
				var id = facebookIdsLeftToInvite[facebookIdsLeftToInvite.Count - 1];
				facebookIdsLeftToInvite.RemoveAt(facebookIdsLeftToInvite.Count - 1);

				facebookIdsThisBatch.Add(id);
				if (facebookIdsThisBatch.Count >= 50) {
					break;
				}
			}

			if (facebookIdsThisBatch.Count <= 0) {
				break;
			}

			object error = null;
			yield return game.Director.FacebookRequestManager.SendInvites(facebookIdsThisBatch, err => {
				error = err;
				if (error != null) {
					anyErrorOccurred = true;
				}
			});
			// A cancel shows no message but still sets anyErrorOccurred, so the loop stops and the
			// view stays open.
			if (error != null && error.ToString() != "cancelled") {
				var mb = game.Director.Game.GameMenu.OverlayViews.PushView<MessageBoxView>();
				mb.ShowMessage(Language.Get("ERROR_INVITE_FRIENDS"), null, null);
			}

			if (error == null) //success
			{
				// Each successful batch fires the event, credits GetReward for that batch and
				// saves at once, so coins from earlier batches are kept if a later batch fails.
				game.Director.GameEventManager.FireEvent(GameEventType.InviteFriend, facebookIdsThisBatch.Count);
				game.Director.UserSettings.Currency.Coins += GetReward(facebookIdsThisBatch.Count);
				game.Director.UserSettings.Save();
			} else {
				break;
			}

			if (facebookIdsLeftToInvite.Count <= 0) {
				break;
			}
		}

		if (!anyErrorOccurred) {
			CloseClicked(default(UIEvent));
		}

		inviting = false;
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

	private int coinsPerInvite;

	private VirtualScrollList virtualScrollList;
	#endregion


	#region send

	private bool inviting;

	#endregion

	#endregion

	#endregion
}
