/*
 * Counts breakable bricks in a static total and breaks them after a set number of hits, swapping
 * to damage sprites in between. Every collision plays the crack clip, but only bricks tagged
 * Breakable track hits. The final hit lowers the count, tells the LevelManager, asks it for an
 * explosion, hides the brick and destroys it two seconds later.
 */
using UnityEngine;

public class Brick : MonoBehaviour {

	public AudioClip crack;
    public Sprite[] hitSprites;

    public static int breakableCount = 0;

    private int timesHit;
    private LevelManager levelManager;

    private bool isBreakable;

    private SpriteRenderer _sprite;
    private BoxCollider2D _collider;
    private ParticleSystem _psHearts;


    // Called from instance obj
    private void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
        _collider = GetComponent<BoxCollider2D>();
    }

    void Start()
    {

        isBreakable = (this.tag == "Breakable");

        if (isBreakable)
            breakableCount++;

        timesHit = 0;
        levelManager = FindObjectOfType<LevelManager>();
    }


    void OnCollisionEnter2D(Collision2D col)
    {
        AudioSource.PlayClipAtPoint(crack, transform.position, 0.8f);

        if (isBreakable){
           HandleHits();
        }

    }

    private void HandleHits()
    {
        timesHit++;
        // With two hit sprites, maxHits is 3: hits one and two show hitSprites[0] and [1], and the
        // third breaks the brick.
        int maxHits = hitSprites.Length + 1;
        if (timesHit >= maxHits)
        {
            // Decremented before BrickDestroyed so that the last brick sees zero and ends the
            // game.
            breakableCount--;


            levelManager.BrickDestroyed();


            PuffSmoke();

            DisableMe();

        }
        else
        {

            LoadSprites();
        }
    }

    private void DisableMe()
    {
        _sprite.enabled = false;
        _collider.enabled = false;

        Invoke("DestroyMe", 2f);
    }

    private void PuffSmoke()
    {
        levelManager.DoExplosion(transform.position);
    }

    private void DestroyMe()
    {
        Destroy(this.gameObject);
    }

    private void LoadSprites()
    {
        int spIndex = timesHit - 1;
        if (hitSprites[spIndex] != null)
        {
            this.GetComponent<SpriteRenderer>().sprite = hitSprites[spIndex];
        }
        else
        {
            Debug.LogError("Brick sprite missing");
        }
    }


}
