/*
 * Singleton tracking the visible Window. Setting CurrentWindow starts the old window's Hide and
 * waits for the new window's Show before recording it. Escape triggers the current window's back
 * action unless a window is animating or the end-game screen is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;


public class WindowsController : Singleton<WindowsController>
{
    [SerializeField]
    private Window MainWindow;

    [SerializeField]
    private Button AppodealBtn;

    private Window currentWindow;

    protected override void AwakeSingleton()
    {
        if (AppodealBtn == null)
            return;

        AppodealBtn.onClick.AddListener(delegate
        {
        });
    }

    public bool InAnimation
    {
        get
        {
            if (currentWindow == null)
                return false;

            return currentWindow.InAnimation;
        }
    }

    public Window CurrentWindow
    {
        get
        {
            // Falls back to MainWindow whenever no window is recorded, including after a null was
            // set.
            if(currentWindow == null)
            {
                currentWindow = MainWindow;
            }

            return currentWindow;
        }

        set
        {
            StartCoroutine(SetWindow(value));
        }
    }

    private IEnumerator SetWindow(Window value)
    {
        if (CurrentWindow != null)
        {
            StartCoroutine(currentWindow.Hide());
        }

        if (value != null)
        {
            // Until this Show ends, currentWindow still names the old window, so InAnimation
            // reports that window's state.
            yield return value.Show();
        }

        currentWindow = value;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !InAnimation)
        {
            if (CanvasController.Instance != null && CanvasController.Instance.EndGameInit)
            {
                return;
            }

            if (CurrentWindow == null)
                return;

            Singleton<SoundController>.Instance.PlayBackButton();

            CurrentWindow.OnBackButtonPressed();
        }
    }
}
