/*
 * Every five seconds, replaces the sprite of an attached Image or SpriteRenderer, or the texture
 * of a RawImage, with a random entry from the sprites or textures array.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SpriteSwap : MonoBehaviour 
{
    public bool EndlessSwamp = true;

    private Image IMG;
    private SpriteRenderer SR;
    private RawImage RI;
    public bool UseImageComponent = true;
    public bool UseSpriteRenderer = false;
    public bool UseRawImage = false;

    private float tim;
    public Sprite[] sprites;
    public Texture[] textures;

    void Start()
    {
        IMG = GetComponent<Image>();
        SR = GetComponent<SpriteRenderer>();
        RI = GetComponent<RawImage>();
        // With EndlessSwamp false, the component disables itself, so Update never runs and no swap
        // happens.
        if (!EndlessSwamp)
        {
            enabled = false;
        }
    }

    void Update()
    {
        tim += Time.deltaTime;

        if (tim > 5)
        {
            tim = 0f;
            SwapSprite();
        }
    }

    void SwapSprite()
    {
        // Each enabled target draws its own random index, so the Image and the SpriteRenderer may
        // end up showing different sprites.
        if (UseSpriteRenderer)
            SR.sprite = sprites[Random.Range(0, sprites.Length)];

        if (UseImageComponent)
            IMG.sprite = sprites[Random.Range(0, sprites.Length)];

        if (UseRawImage)
            RI.texture = textures[Random.Range(0, textures.Length)];
    }
}
