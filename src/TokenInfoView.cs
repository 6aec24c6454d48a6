using System;

public class TokenInfoView : View, IGameView
{
	private Action callback;


	//Status of the dialog box..  
	//0 = equip
	//1 = close
	//-1 = not exited
	int exit = -1;


	/// <summary>
	/// Initialize the specified game menu.
	/// </summary>
	/// <param name="gameMenu">Game menu.</param>
	public void Initialize(GameMenu gameMenu)
	{
		
	}

	public void Show(Action callback)
	{
		this.callback = callback;
		// Resetting to -1 lets the same view be shown again after a previous exit.
		exit = -1;
		ControllerInputManager.Instance.RefreshGroups();
	}

	/// <summary>
	/// Callback for when the equip button is clicked.
	/// </summary>
	/// <param name="e"></param>
	private void EquipClicked(UIEvent e)
	{
		// Only the first button press counts; later clicks are ignored until Show resets the
		// state.
		if (exit != -1) {
			return;
		}
			

		exit = 0;
				
		if (callback != null) {
			callback();
		}
	}
	
	
	/// <summary>
	/// Callbacks for when the close button is clicked.
	/// </summary>
	/// <param name="e"></param>
	private void CloseClicked(UIEvent e)
	{
		if (exit != -1) {
			return;
		}

		exit = 1;

		if (callback != null) {
			callback();
		}
	}
	
	public bool Finished {
		get {
			return exit != -1;
		}
	}
	
	public int ExitCode {
		get {
			return exit;
		}
	}
}
