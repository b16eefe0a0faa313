/*
 * Hides itself when the injected scene manager's current level has no chapter. It places itself at
 * the mirrored x offset used by the 2X button, shifted a further 150 left.
 */
using UnityEngine;
using Zenject;

using Assets.Scripts.Managers;

public class GameGetBombElementsPosition : MonoBehaviour
{
    [Inject]
    private readonly ScenesChangeManager scenesChangeManager;
    private void Start()
    {
        var chapter = GetCurrentLevel().Chapter;
        // Deactivation does not return early, so the position is still set.
        if (chapter == ChapterId.None)
        {
            this.gameObject.SetActive(false);
        }
        float aspect = Screen.width / (Screen.height * 1f);

        var position = this.gameObject.GetComponent<RectTransform>();
        // Example: at 16:9 this gives -150 - 466.3 = -616.3.
        position.anchoredPosition = new Vector2(-150f - aspect * 507f + 435f, position.anchoredPosition.y);
    }
    private Level GetCurrentLevel()
	{
		return scenesChangeManager.SceneSharingInfo.CurrentLevel;
	}
}
