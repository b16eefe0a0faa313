/*
 * At start, sets the horizontal anchored position from the screen aspect ratio and keeps the
 * vertical one.
 */
using UnityEngine;

public class GameGet2XElementsButtonPosition : MonoBehaviour
{
    private void Start()
    {
        float aspect = Screen.width / (Screen.height * 1f);

        var position = this.gameObject.GetComponent<RectTransform>();
        // Example: a 16:9 aspect (1.778) gives 901.3 - 435 = 466.3.
        position.anchoredPosition = new Vector2(aspect * 507f - 435f, position.anchoredPosition.y);
    }
}
