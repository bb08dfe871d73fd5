/*
 * Moves the camera each frame to follow the player inside adjustable bounds. The x position is
 * always clamped to [xMin, xMax]. The y position follows the player, clamped, only while the
 * player is at or above followThresholdY, and otherwise jumps to newYPositionForCamera. The bounds
 * and position captured in Awake let ResetCameraToOriginalSettings undo AdjustCameraAfterTeleport.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform player;
    public float xMin;
    public float xMax;
    public float yMin;
    public float yMax;
    public float followThresholdY = -3f;
    public float newYPositionForCamera = -5f;

    private float originalXMin;
    private float originalXMax;
    private float originalYMin;
    private float originalYMax;
    /// <summary>
    /// Captured once in Awake, so the reset returns to the scene's starting framing.
    /// </summary>
    private Vector3 originalPosition;

    private void Awake()
    {
        originalXMin = xMin;
        originalXMax = xMax;
        originalYMin = yMin;
        originalYMax = yMax;
        originalPosition = transform.position;

        if (player == null)
        {
            // Needs an object tagged Player when the field is left empty.
            player = GameObject.FindWithTag("Player").transform;
        }
    }

    private void Update()
    {
        float newX = Mathf.Clamp(player.position.x, xMin, xMax);
        float newY = transform.position.y;

        // Vérification des seuils pour la caméra
        if (player.position.y >= followThresholdY)
        {
            newY = Mathf.Clamp(player.position.y, yMin, yMax);
        }
        else if (player.position.y < followThresholdY)
        {
            newY = newYPositionForCamera;
        }

        // The z position is kept so the camera stays at its depth.
        transform.position = new Vector3(newX, newY, transform.position.z);
    }

    // Méthode pour ajuster les limites et la position de la caméra après un téléportation
    public void AdjustCameraAfterTeleport(float newXMin, float newXMax, float newYMin, float newYMax, Vector3 newCameraPosition)
    {
        this.xMin = newXMin;
        this.xMax = newXMax;
        this.yMin = newYMin;
        this.yMax = newYMax;
        // The next Update recomputes x and y from the player and the new bounds, so only the z of
        // newCameraPosition lasts beyond this frame.
        transform.position = newCameraPosition; // Ajuster la position directement
    }

        public void ResetCameraToOriginalSettings()
    {
        xMin = originalXMin;
        xMax = originalXMax;
        yMin = originalYMin;
        yMax = originalYMax;
        transform.position = originalPosition;
    }

}
