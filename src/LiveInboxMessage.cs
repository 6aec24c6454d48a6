/*
 * Shows one request's sender name and passes clicks to OnClick subscribers, along with whether the
 * close control was used.
 */
using System;
using UnityEngine;

public class LiveInboxMessage : MonoBehaviour
{
	#region variables

	public UILabel firstName;
	public UIContainer container;

	#endregion variables

	#region public implementation

	public event EventHandler OnClick;

	public FacebookRequestData Message { get; set; }

	public void Initialize(FacebookRequestData message)
	{
		Message = message;

		this.firstName.text = message.FromName;
	}

	#endregion public implementation

	#region private implementation

	private void Clicked(UIEvent e)
	{
		if (this.OnClick != null)
			this.OnClick(this, false);
	}

	private void CloseClicked(UIEvent e)
	{
		// The close click raises nothing while a joystick is present; didClose is true here and
		// false for a plain click.
		if (this.OnClick != null && !ControllerInputManager.Instance.IsJoystickPresent)
			this.OnClick(this, true);
	}

	#endregion private implementation

	#region EventHandler

	public delegate void EventHandler(LiveInboxMessage message, bool didClose);

	#endregion EventHandler
}
