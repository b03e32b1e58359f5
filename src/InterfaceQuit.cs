/*
 * Closes the built player when QuitGame is called; in the Editor, the call does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class InterfaceQuit : MonoBehaviour
{
    public void QuitGame()
    {
        Application.Quit();
    }
}
