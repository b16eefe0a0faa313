/*
 * Crossfades two sprites back and forth. Each frame the timer raises one renderer's alpha and
 * lowers the other's, and after two seconds the renderers swap roles, so the sprite that just
 * faded in starts fading out.
 */
using UnityEngine;

public class AcceleratorController : MonoBehaviour
{
    private const float SPEED_TIMER_BLINK = 2.0f;
    private SpriteRenderer spriteRendererNext;
    private SpriteRenderer spriteRendererPrev;

    public GameObject go_sprites;
    public GameObject go_sprites2;

    private float blinkTimer;
    private int prevSpriteInd;
    private int nextSpriteInd;	
    
    void Start()
    {
        spriteRendererNext = go_sprites.GetComponent<SpriteRenderer>();
        spriteRendererPrev = go_sprites2.GetComponent<SpriteRenderer>();
    }
    
    void Update () {
        blinkTimer += Time.deltaTime;
        if (blinkTimer > SPEED_TIMER_BLINK)
        {
            // No alpha is written on this frame. The swap alone reverses the fade, and the next
            // frame starts again from a timer near zero.
            blinkTimer = 0;
            SpriteRenderer sTemp = spriteRendererPrev;
            spriteRendererPrev = spriteRendererNext;
            spriteRendererNext = sTemp;
        }
        else
        {
            Color prevColor = spriteRendererPrev.color;
            Color nextColor = spriteRendererNext.color;
            // At 0.5 s the incoming sprite gets alpha 0.25 and the outgoing one gets 0.75, so the
            // two alphas always add up to 1.
            nextColor.a = blinkTimer / SPEED_TIMER_BLINK;
            nextColor.a = Mathf.Clamp(nextColor.a, 0, 1);
            prevColor.a = 1 - blinkTimer / SPEED_TIMER_BLINK;
            prevColor.a = Mathf.Clamp(prevColor.a, 0, 1);
            spriteRendererPrev.color = prevColor;
            spriteRendererNext.color = nextColor;
        }
    }

}
