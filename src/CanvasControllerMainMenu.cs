/*
 * Main menu singleton with no setup of its own at wake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasControllerMainMenu : Singleton<CanvasControllerMainMenu> {
    protected override void AwakeSingleton() {
    }
}
