/*
 * Shows a theme loading screen. Show resets the pie to zero and displays either the normal pivot,
 * or the error pivot with a close button when an error string is given. Finished becomes true only
 * after Close is called.
 */
using System;
using UnityEngine;

public class ThemeLoadingView : View, IGameView
{
    public UIPieSprite loadingPie;
    public GameObject closeButton;

    public GameObject normalPivot;
    public GameObject errorPivot;

    private bool exit;

    public void Initialize(GameMenu gameMenu)
    {
    }

    public void Show(ThemeTypes theme, string error)
    {
        exit = false;
        SetProgress(0f);
        closeButton.SetActive(error != null);
        normalPivot.SetActive(error == null);
        errorPivot.SetActive(error != null);
    }

    public void SetProgress(float progress)
    {
        // Progress maps linearly onto the pie's angle. For example, 0.5 gives 180 degrees and 1
        // gives a full 360.
        loadingPie.DeltaAngle = 360f * progress;
    }

    public void Close()
    {
        exit = true;
    }

    public bool Finished
    {
        get { return this.exit; }
    }

    /// <summary>
    /// The close button only raises this callback. It does not set Finished, which waits for Close.
    /// </summary>
    public Action OnCancelled;
    public void CloseButtonClicked(UIEvent e)
    {
        if (OnCancelled != null)
        {
            OnCancelled();
        }
    }
}
