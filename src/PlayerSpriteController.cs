/*
 * Controls the player's look: tint, visibility of the body and shield sprites, and size. Awake
 * caches both renderers and the starting colour, which returnToDefaultTint restores later.
 */
using UnityEngine;

public class PlayerSpriteController : MonoBehaviour
{
    private Color defaultTint;
    private SpriteRenderer spriteRenderer;
    private SpriteRenderer shieldSprite;

    private void Awake()
    {
        // Takes the first SpriteRenderer found on this object or its children as the body sprite.
        spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();
        // The shield sprite is expected on the first child of the first child.
        shieldSprite = gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<SpriteRenderer>();
        defaultTint = spriteRenderer.color;
    }

    public void returnToDefaultTint()
    {
        spriteRenderer.color = defaultTint;
    }

    public void tintRed()
    {
        spriteRenderer.color = new Color(255, 0, 0);
    }

    public void hidePlayerSprite()
    {
        spriteRenderer.enabled = false;
        shieldSprite.enabled = false;
    }

    public void showPlayerSprite()
    {
        spriteRenderer.enabled = true;
        shieldSprite.enabled = true;
    }

    public void increasePlayerSize()
    {
        // Each call grows x and y by 0.75 and leaves z unchanged, so repeated calls keep adding.
        gameObject.transform.localScale += new Vector3(.75f, .75f, 0f);
    }
}
