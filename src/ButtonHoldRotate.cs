using UnityEngine;
using UnityEngine.Events;

public class ButtonHoldRotate : MonoBehaviour
{
    public bool isUp;
    bool isHolding;

    public void Press()
    {
        isHolding = true;
    }
    public void Release()
    {
        isHolding = false;
    }

    /// <summary>
    /// Rotation repeats every frame while the button is held, so the turn speed depends on how long
    /// it is held.
    /// </summary>
    void Update()
    {
        if (isHolding)
        {
            FruitSpawner f = GameObject.FindWithTag("GameController").GetComponent<FruitSpawner>();
            if (f)
            {
                // Passing isPressed as true makes the button act like an arrow key, with isUp
                // choosing the direction.
                f.RotateCamera(true, isUp);
            }
        }
    }
}
