/*
 * At start, raises its RectTransform by 8.375 units for each completed level across the Basic,
 * Classic, Advance and Royal chapters. For example, 10 completed levels lift it by 83.75.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Share;
using UnityEngine;
using Zenject;

public class EarthGrowing : MonoEventBehavior
{
	[Inject]
	private readonly LevelsManager levelsManager;
	private void Start()
	{
		int compLevels = GetCompletedLevels(ChapterId.Basic) + GetCompletedLevels(ChapterId.Classic) + GetCompletedLevels(ChapterId.Advance) + GetCompletedLevels(ChapterId.Royal);
		RectTransform component = gameObject.GetComponent<RectTransform>();
		component.localPosition = new Vector3(component.localPosition.x, component.localPosition.y + compLevels*8.375f, component.localPosition.z);
	}

	private int GetCompletedLevels(ChapterId id)
	{
		int result = 0;
		Level[] levels = levelsManager.GetLevels(id);
		// Checks the first Constants.LevelsCountInChapter entries, so GetLevels must return at
		// least that many levels for each chapter.
		for (int i = 0; i < Constants.LevelsCountInChapter; i++)
		{
			result += (levelsManager.IsLevelComplited(levels[i]) ? 1 : 0);
		}
		return result;
	}
}
