using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuSwitch : MonoBehaviour
{
    public float changeMenuDuration;
    float targetX;

    // Start is called before the first frame update
    void Start()
    {
        // The coroutine runs for the object's whole lifetime and reads the duration only once at
        // start.
        StartCoroutine(ChangeTargetCoro());
    }

    /// <summary>
    /// GetKeyDown is checked every frame, so a key press that falls on a frame with no physics
    /// step is not missed.
    /// </summary>
    private void Update()
    {
        ChangeTarget(false);
    }

    public void ChangeTarget(bool isPressed, bool isLeft = false)
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow) || (isPressed && isLeft))
        {
            // Pages are 8 units apart and targetX stays in the range -16 to 0, which gives three
            // pages.
            targetX = Mathf.Min(targetX + 8, 0);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) || (isPressed && !isLeft))
        {
            targetX = Mathf.Max(targetX - 8, -16);
        }
    }

    IEnumerator ChangeTargetCoro()
    {
        // Speed is set so that moving one page of 8 units takes changeMenuDuration; with 0.5 s
        // that is 16 units per second.
        float changeSpeed = 8 / changeMenuDuration;
        while (true)
        {
            // Once the object is within one step of the target it snaps there, so it never
            // overshoots.
            if (Mathf.Abs(transform.position.x - targetX) > changeSpeed * Time.fixedDeltaTime)
            {
                if (targetX > transform.position.x)
                {
                    transform.position += Vector3.right * changeSpeed * Time.fixedDeltaTime;
                }
                else
                {
                    transform.position += Vector3.left * changeSpeed * Time.fixedDeltaTime;
                }
            }
            else
            {
                // The snap resets y and z to zero.
                transform.position = Vector3.right * targetX;
            }

            yield return new WaitForFixedUpdate();
        }
    }
}
