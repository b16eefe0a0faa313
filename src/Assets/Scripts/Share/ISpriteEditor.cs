/*
 * Contract to refresh a sprites array and check every enum value has an entry.
 */
namespace Assets.Scripts.Share
{
    public interface ISpriteEditor
    {
        #region Methods

        void RefreshSpritesArr();

        bool CheckAllEnumValuesInArrayExistence();

        #endregion
    }
}
