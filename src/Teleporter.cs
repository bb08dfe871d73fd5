/*
 * When a Player-tagged collider enters this trigger, it either resets the camera to its original
 * settings or moves the player to teleportDestination. In the second case it also passes the new
 * camera bounds and position to cameraScript.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{
    public Transform teleportDestination;  
    public bool isResetPoint = false;      
    public CameraFollow cameraScript;      


    public float newXMin, newXMax, newYMin, newYMax;  
    public Vector3 newCameraPosition;          

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (isResetPoint)
            {
                
                // Unlike the teleport branch, this call has no null check, so reset points need
                // cameraScript assigned.
                cameraScript.ResetCameraToOriginalSettings();
            }
            else
            {
                
                other.transform.position = teleportDestination.position;

                if (cameraScript != null)
                {
                    cameraScript.AdjustCameraAfterTeleport(newXMin, newXMax, newYMin, newYMax, newCameraPosition);
                }
            }
        }
    }
}
