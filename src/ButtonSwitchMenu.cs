/*
 * Button handler that moves the Player-tagged MenuSwitch one menu step, just as an arrow key
 * would.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonSwitchMenu : MonoBehaviour
{
    public bool isLeft;

    public void SwitchMenu()
    {
        MenuSwitch m = GameObject.FindWithTag("Player").GetComponent<MenuSwitch>();
        if (m)
        {
            m.ChangeTarget(true, isLeft);
        }
    }
}
