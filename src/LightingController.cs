/*
 * Flickers a lightning sprite: every 0.2 seconds it shows a random sprite from the array, never
 * the same one twice in a row, and stretches its height to a random 1.5 to 3.
 */
using UnityEngine;

public class LightingController : MonoBehaviour
{
    private const int sprCount = 3;
    private const float TIMER_BLINK = 0.2f;

    private SpriteRenderer spriteRenderer;
    public Sprite[] spriteArr = new Sprite[sprCount];
    public GameObject go_lightning;
    private float blinkTimer = 0;
    private int prevSpriteInd;

	void Start ()
	{
        spriteRenderer = go_lightning.GetComponent<SpriteRenderer>();
    }
	
	void Update ()
	{
        blinkTimer += Time.deltaTime;
        if(blinkTimer > TIMER_BLINK)
        {
            
            // The modulo folds a Random.value of exactly 1 back to index 0.
            var ind = (int) (Random.value * sprCount) % sprCount;

            while (ind == prevSpriteInd)
                ind = (int)(Random.value * sprCount) % sprCount;

            prevSpriteInd = ind;

            spriteRenderer.sprite = spriteArr[ind];
            go_lightning.transform.localScale = new Vector3(go_lightning.transform.localScale.x,
                    1.5f + Random.value*1.5f, 
                    go_lightning.transform.localScale.z);
            blinkTimer = 0;
        }
    }
}
