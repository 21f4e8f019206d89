using System.Collections.Generic;
using UnityEngine;

public class AsteroidArtPicker : MonoBehaviour
{
    public List<Sprite> asteroidSprites;

    SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
    }
    // Start is called before the first frame update
    void Start()
    {
        setRandomArt();
    }

    /// <summary>
    /// Assumes at least four sprites; any beyond the fourth are never chosen.
    /// </summary>
    void setRandomArt()
    {
        //Upper value exclusive
        int randomNum = Random.Range(0, 4);
        spriteRenderer.sprite = asteroidSprites[randomNum];
    }
}
