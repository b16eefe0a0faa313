using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// The sound switch, kept in PlayerPrefs under "SoundOn" like SetingsCheckButton keeps it, and
    /// the button click sound.
    /// </summary>
    public static class SoundManager
    {
        private const string SoundOnKey = "SoundOn";

        private static AudioSource source;

        private static AudioClip clickClip;

        /// <summary>
        /// A missing key means sound is on; only 1 counts as on.
        /// </summary>
        private static bool IsSoundOn()
        {
            return (PlayerPrefs.HasKey(SoundOnKey) ? PlayerPrefs.GetInt(SoundOnKey) : 1) == 1;
        }

        public static void SetSound(bool soundOn)
        {
            PlayerPrefs.SetInt(SoundOnKey, soundOn ? 1 : 0);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Plays only while sound is on. The source lives on its own object that survives scene
        /// loads, made again if it was destroyed.
        /// </summary>
        public static void PlayButtonClick()
        {
            if (!IsSoundOn())
            {
                return;
            }

            if (source == null)
            {
                var soundObject = new GameObject("SoundManager");
                Object.DontDestroyOnLoad(soundObject);
                source = soundObject.AddComponent<AudioSource>();
            }

            if (clickClip == null)
            {
                clickClip = Resources.Load<AudioClip>("Sound/Click");
            }

            source.clip = clickClip;
            source.Play();
        }
    }
}
