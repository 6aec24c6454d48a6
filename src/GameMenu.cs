/*
 * A menu that finds all of its child views and runs each one through two layers. Initialize
 * gathers the views, including inactive ones, and passes this menu to each of them. It also
 * creates both layers, so it must run before GetView or either layer is used. The main layer keeps
 * one view active and hides the previous one. The overlay layer activates a view and records it,
 * and Update deactivates each recorded overlay once that overlay reports Finished.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every view as a child object: one main view on screen, and overlays on top of it until
/// they are finished.
/// </summary>
public class GameMenu : MonoBehaviour
{
    public class MainViewLayer
    {
        private readonly GameMenu menu;
        private View current;

        public MainViewLayer(GameMenu menu)
        {
            this.menu = menu;
        }

        public T ShowView<T>() where T : View
        {
            T view = menu.GetView<T>();
            // If the same view is shown again, it stays active and is not hidden and then shown.
            if (current != null && current != view)
            {
                current.gameObject.SetActive(false);
            }
            current = view;
            view.gameObject.SetActive(true);
            return view;
        }
    }

    public class OverlayViewLayer
    {
        private readonly GameMenu menu;
        internal readonly List<View> views = new List<View>();

        public OverlayViewLayer(GameMenu menu)
        {
            this.menu = menu;
        }

        public T PushView<T>() where T : View
        {
            T view = menu.GetView<T>();
            // Removing the view before adding it moves a pushed-again overlay to the end, so the
            // list never holds it twice.
            views.Remove(view);
            views.Add(view);
            view.gameObject.SetActive(true);
            return view;
        }
    }

    private readonly List<View> views = new List<View>();

    public Game Game { get; private set; }
    public MainViewLayer MainViews { get; private set; }
    public OverlayViewLayer OverlayViews { get; private set; }

    /// <summary>
    /// Initializes each of the child views once.
    /// </summary>
    public void Initialize(Game game)
    {
        Game = game;
        MainViews = new MainViewLayer(this);
        OverlayViews = new OverlayViewLayer(this);
        // The true argument includes children that are inactive, which describes most views until
        // they are shown.
        views.AddRange(GetComponentsInChildren<View>(true));
        foreach (View view in views)
        {
            ((IGameView)view).Initialize(this);
        }
    }

    public T GetView<T>() where T : View
    {
        return (T)views.Find(view => view is T);
    }

    /// <summary>
    /// A finished overlay leaves the screen.
    /// </summary>
    private void Update()
    {
        // The loop runs over a copy because finished overlays are removed from the list while it
        // is being iterated.
        foreach (View view in OverlayViews.views.ToArray())
        {
            if (((IGameView)view).Finished)
            {
                OverlayViews.views.Remove(view);
                view.gameObject.SetActive(false);
            }
        }
    }
}
