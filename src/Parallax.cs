/*
 * Each frame, it takes how far the camera moved since the last frame and translates every object
 * in backgrounds1 by that x/y offset times speed1, and every object in backgrounds2 by that offset
 * times speed2.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    public Camera mainCamera;
    public float speed1 = 0.5f;
    public float speed2 = 1f;
    public GameObject[] backgrounds1;
    public GameObject[] backgrounds2;

    private Vector3 previousCameraPosition;

    void Start()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
        previousCameraPosition = mainCamera.transform.position;
    }

    void Update()
    {
        Vector3 cameraMovement = mainCamera.transform.position - previousCameraPosition;

        if (cameraMovement != Vector3.zero)
        {
            MoveBackgrounds(new Vector2(cameraMovement.x, cameraMovement.y));
        }

        previousCameraPosition = mainCamera.transform.position;
    }

    void MoveBackgrounds(Vector2 direction)
    {
       
        foreach (GameObject bg in backgrounds1)
        {
            // With speed1 at 0.5, a camera step of 2 units moves these layers 1 unit.
            bg.transform.Translate(direction * speed1);
        }

        
        foreach (GameObject bg in backgrounds2)
        {
            bg.transform.Translate(direction * speed2);
        }
    }
}
