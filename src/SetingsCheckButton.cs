/*
 * Toggle button for one on/off setting stored as an int in PlayerPrefs under ParamName; it shows a
 * checked or unchecked sprite and can also switch music or sound on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetingsCheckButton : MonoBehaviour
{
    public string ParamName = "SoundOn";

    public bool SoundParam;
    public bool BackgroundMusicParam;

    public Sprite CheckedImageSprite;
    public Sprite UnCheckedImageSprite;

    private int paramValue;

    private Image image;

	// Use this for initialization
	void Start ()
	{
	    // A missing key counts as 1, so settings start enabled.
	    paramValue = PlayerPrefs.HasKey(ParamName) ? PlayerPrefs.GetInt(ParamName) : 1;
	    image = gameObject.GetComponent<Image>();
        SetImageSprite();
	}
	
    private void SetImageSprite()
    {
        image.sprite = paramValue == 1 ? CheckedImageSprite : UnCheckedImageSprite;
    }

    public void Click()
    {
        // Flips 1 to 0 and any other stored value to 1.
        paramValue = paramValue == 1 ? 0 : 1;
        SetImageSprite();
        PlayerPrefs.SetInt(ParamName, paramValue);
        PlayerPrefs.Save();

        if (BackgroundMusicParam)
        {
            BackgroundMusicManager.SetMusic(paramValue == 1);
        }

        if (SoundParam)
        {
            Assets.Scripts.Managers.SoundManager.SetSound(paramValue == 1);
        }
    }
}
