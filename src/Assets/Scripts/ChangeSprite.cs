/*
 * Handles power-up contacts for the object it sits on. Hitting a PowerBloc-tagged object lifts the
 * first found Champi-tagged object by augmentationY. Touching a Champi applies the big sprite,
 * collider size and scale, then deactivates that Champi.
 */
using UnityEngine;

public class ChangeSprite : MonoBehaviour
{
    private AudioManager audioManager;

    public Sprite newSprite;

    public float largeur;
    public float hauteur;

    public float augmentationY;
    public Vector3 nouvelleEchelle = new Vector3(1f, 1f, 1f); // Une nouvelle échelle

    public float smallMarioMass = 1f; // Masse du petit Mario
    public float bigMarioMass = 2f; // Masse du grand Mario

    private Rigidbody2D marioRb;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "PowerBloc")
        {
            // Only finds active objects, so a Champi already eaten is never moved again. Each
            // PowerBloc hit lifts it once more, so repeated hits stack.
            GameObject champi = GameObject.FindGameObjectWithTag("Champi");
            if (champi != null)
            {
                Vector3 champiPosition = champi.transform.position;
                champiPosition.y += augmentationY;
                champi.transform.position = champiPosition;
            }
        }

        if (collision.gameObject.tag == "Champi")
        {
            BecomeBigMario();
            collision.gameObject.SetActive(false);
        }
    }

    private void BecomeBigMario()
    {
        SpriteRenderer mySpriteRenderer = GetComponent<SpriteRenderer>();
        // Both the renderer and newSprite are required. Otherwise an error is logged and nothing
        // changes.
        if (mySpriteRenderer != null && newSprite != null)
    {
        BoxCollider2D collider = GetComponent<BoxCollider2D>();
            // The sound and the collider resize depend on a BoxCollider2D being present. The
            // sprite and scale change regardless.
            if(collider != null){

        audioManager.PlaySFX(audioManager.champi);

        collider.size = new Vector2(largeur, hauteur);
            }
        mySpriteRenderer.sprite = newSprite;

        // Replaces the scale outright rather than multiplying it, e.g. (1,1,1) stays at normal
        // size whatever the current scale.
        transform.localScale = nouvelleEchelle;
    }
    else
    {
        Debug.LogError("SpriteRenderer or newSprite is missing", this);
    }
    }
}
