/*
 * Plays the end-of-level flag sequence when the player enters this trigger. Two coroutines run
 * side by side: one drives the player straight down to the absolute y descendStopY, then freezes
 * them. The other lowers the flag by descendStopY relative to its own height. They share
 * hasPlayerReachedBottom. The flag coroutine waits for it, then plays the flag sound and glides
 * six transforms to their destinations at movingTextSpeed.
 */
using System.Collections;
using UnityEngine;

public class FlagDescentTrigger : MonoBehaviour
{
    public GameObject player;
    public GameObject drapeau;
    public GameObject additionalGameObject;
    public GameObject gameObjectToActivate;

    public float descendSpeed = 1f;
    public float descendStopY = -4f;

    public Transform movingText1Transform;
    public Transform movingText1Destination;
    public Transform movingText2Transform;
    public Transform movingText2Destination;
    public Transform movingObject1Transform;
    public Transform movingObject1Destination;
    public Transform movingObject2Transform;
    public Transform movingObject2Destination;
    public Transform movingObject3Transform;
    public Transform movingObject3Destination;
    public Transform movingObject4Transform;
    public Transform movingObject4Destination;
    /// <summary>
    /// Every one of the six transform pairs must be assigned, since all six moves start
    /// unconditionally.
    /// </summary>
    public float movingTextSpeed = 1f;

    private AudioManager audioManager;

    private bool hasPlayerReachedBottom = false;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Each new entry starts another pair of coroutines, since nothing here blocks re-entry.
        if (collision.gameObject.CompareTag("Player"))
        {
            player = collision.gameObject;
            StartCoroutine(StartPlayerDescent());
            StartCoroutine(StartFlagDescent());
        }
    }

    private IEnumerator StartPlayerDescent()
    {
        // Obtenir le composant Rigidbody2D du joueur
        Rigidbody2D rb = player.GetComponent<Rigidbody2D>();

        if (rb == null)
        {
            // Without a Rigidbody2D the shared flag is never set, so the flag coroutine lowers the
            // flag and then waits indefinitely.
            yield break;
        }

        // Ajuster la vélocité du joueur à 0 sur l'axe des X
        rb.velocity = new Vector2(0, rb.velocity.y);

        // Verrouiller la position sur l'axe des X en ajustant les contraintes
        rb.constraints |= RigidbodyConstraints2D.FreezePositionX;

        // The velocity is re-applied each frame so gravity cannot speed up the descent. Example:
        // at speed 1 from y 0 to -4, this takes about 4 s.
        while (player.transform.position.y > descendStopY)
        {
            // Ajuster la vélocité du joueur pour qu'il descende jusqu'à descendStopY
            rb.velocity = new Vector2(0, -descendSpeed);
            yield return null;
        }

        // Arrêter le mouvement du joueur et verrouiller sa position sur l'axe des Y
        rb.velocity = Vector2.zero;
        // OR keeps existing constraints, so X and Y are now both frozen, and nothing here releases
        // them.
        rb.constraints |= RigidbodyConstraints2D.FreezePositionY;
        // Releases the wait loop in StartFlagDescent.
        hasPlayerReachedBottom = true;

        if (gameObjectToActivate != null)
        {
                        // The sound plays only when gameObjectToActivate is assigned.
                        // StartFlagDescent plays it again once it resumes, so it can be heard
                        // twice.
                        audioManager.PlaySFX(audioManager.flag);
            gameObjectToActivate.SetActive(true);
        }

        if (additionalGameObject != null)
        {
            additionalGameObject.SetActive(true);
        }
    }

    private IEnumerator StartFlagDescent()
    {
        // Relative target: a flag at y 2 with descendStopY -4 stops at y -2.
        float targetY = drapeau.transform.position.y + descendStopY;

        while (drapeau.transform.position.y > targetY)
        {
            // Scaled by deltaTime so the flag falls at descendSpeed units per second at any frame
            // rate. The last step can overshoot and is snapped back below.
            drapeau.transform.position += Vector3.down * descendSpeed * Time.deltaTime;
            yield return null;
        }

        // Forcer le drapeau à la position cible une fois arrivé
        drapeau.transform.position = new Vector3(drapeau.transform.position.x, targetY, drapeau.transform.position.z);

        // Attendre que le joueur soit arrivé en bas
        while (!hasPlayerReachedBottom)
        {
            yield return null;
        }

        if (hasPlayerReachedBottom)
        {
            audioManager.PlaySFX(audioManager.flag);

            // All six moves run concurrently, each ending on its own destination.
            StartCoroutine(MoveObject(movingText1Transform, movingText1Destination));
            StartCoroutine(MoveObject(movingText2Transform, movingText2Destination));
            StartCoroutine(MoveObject(movingObject1Transform, movingObject1Destination));
            StartCoroutine(MoveObject(movingObject2Transform, movingObject2Destination));
            StartCoroutine(MoveObject(movingObject3Transform, movingObject3Destination));
            StartCoroutine(MoveObject(movingObject4Transform, movingObject4Destination));
        }
    }

    private IEnumerator MoveObject(Transform objectTransform, Transform destinationTransform)
    {
        // MoveTowards lands exactly on the destination once within one step, so the loop ends. If
        // the destination moves, the object keeps following it.
        while (objectTransform.position != destinationTransform.position)
        {
            objectTransform.position = Vector3.MoveTowards(
                objectTransform.position,
                destinationTransform.position,
                movingTextSpeed * Time.deltaTime
            );
            yield return null;
        }
    }
}
