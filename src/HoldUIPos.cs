/*
 * Each frame, copies this object's position plus uiOffset into holdingUI's WorldUI, so the screen
 * element follows it.
 */
using UnityEngine;

public class HoldUIPos : MonoBehaviour
{
    public GameObject holdingUI;
    public Vector3 uiOffset;

    private void Update()
    {
        if (holdingUI)
        {
            holdingUI.GetComponent<WorldUI>().worldPos = transform.position + uiOffset;
        }
    }
}
