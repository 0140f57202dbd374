/*
 * Singleton wrapper around the required AudioSource on the same GameObject. It plays a CustomSound
 * given directly or looked up by MusicType in MusicLibraryDictionary. A missing key or a null
 * entry plays nothing.
 */
using RenviRia.IXVALIN.Dictionary;
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.ScriptableObj.Sound;
using UnityEngine;

namespace RenviRia.IXVALIN.Sound
{
    [RequireComponent(typeof(AudioSource))]
    public class CustomSoundPlayer : MonoBehaviour
    {
        public static CustomSoundPlayer INSTANCE;

        private AudioSource audioSource;

        private void Awake()
        {
            INSTANCE = this;
            audioSource = GetComponent<AudioSource>();
        }

        [Header("Source Library")]
        public MusicLibraryDictionary MusicLibraryDictionary;

        /// <summary>
        /// All sounds share one AudioSource, so starting a clip replaces the one currently playing.
        /// </summary>
        public void PlayClip(CustomSound customSoundClip)
        {
            customSoundClip.PlayCLip(audioSource);
        }

        public void PlayClip(MusicType musicType)
        {
            if (!MusicLibraryDictionary.ContainsKey(musicType))
            {
                return;
            }
            
            CustomSound customSound = MusicLibraryDictionary[musicType];
            if (customSound == null)
            {
                return;
            }
            
            customSound.PlayCLip(audioSource);
        }
    }
}
