/*
 * On Start, counts the completed levels of the chosen chapter and turns that count into a
 * percentage of the fixed per-chapter level count. It then shows the progress by cropping the
 * sprite and narrowing the button's rect to that share. For example, with 3 of 12 levels done,
 * percent is 25 and the width becomes 102.5.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Share;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Controllers
{
    public class ChapterButtonProgress : MonoBehaviour
    {
        public Sprite defaultSprite;
        public ChapterId chapter;

        [Inject]
        readonly LevelsManager levelsManager;

        void Start()
        {
            Managers.Level[] levels = levelsManager.GetLevels(chapter);
            int count = 0;
            foreach (Managers.Level info in levels)
                if (levelsManager.IsLevelComplited(info))
                    count++;

            Image image = this.GetComponentChecked<Image>();
            // Casting to float avoids integer division, which would give zero for any partial
            // progress.
            float percent = (count / (float)Constants.LevelsCountInChapter) * 100;
            image.sprite = GetCropSpriteWidthByPercent(defaultSprite, percent);

            RectTransform rect = this.GetComponentChecked<RectTransform>();
            // The full width is 410 at 100 percent, and the height stays at 120.
            rect.sizeDelta = new Vector2((410 * percent) / 100, 120);
        }

        Sprite GetCropSpriteWidthByPercent(Sprite sourceSprite, float percent) 
        {
            // The crop starts at the texture origin with a fixed height of 100 pixels, and only
            // its width scales.
            return Sprite.Create(sourceSprite.texture, new Rect(0f, 0f, (sourceSprite.textureRect.width * percent) / 100, 100f), sourceSprite.bounds.center, sourceSprite.pixelsPerUnit); 
        }
    }
}
