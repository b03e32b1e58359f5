/*
 * Each frame, places this UI element at the screen point of worldPos as seen by the controller's
 * main camera, plus anchoredPosOffset. It is parked at (10000, 10000) when too far away or behind
 * the camera.
 */
using UnityEngine;

public class WorldUI : MonoBehaviour
{
    public float maxDistance = 400;
    public Vector3 worldPos;
    public Vector3 anchoredPosOffset;

    GameControllerScript controllerScript;

    // Start is called before the first frame update
    void Start()
    {
        controllerScript = GameObject.FindWithTag("GameController").GetComponent<GameControllerScript>();
    }

    private void Update()
    {
        UpdateUIPos();
    }

    void UpdateUIPos()
    {
        Camera cam = controllerScript.main_Camera;
        if (Vector3.Distance(cam.transform.position, worldPos) > maxDistance)
        {
            transform.position = new Vector3(10000f, 10000f, 0);
            return;
        }

        Vector3 originalPos = cam.WorldToScreenPoint(worldPos);
        // WorldToScreenPoint gives a negative z for points behind the camera, whose x and y would
        // otherwise land mirrored on screen.
        if (originalPos.z < 0)
        {
            transform.position = new Vector3(10000f, 10000f, 0);
            return;
        }

        transform.position = originalPos + anchoredPosOffset;
    }
}
