/*
 * ScriptableObject pairing an audio clip with a start offset and a delay. Both methods load the
 * clip into the given AudioSource and seek to startPoint, replacing whatever clip that source
 * held. PlayDelayed waits delayTime seconds before playing.
 */
using UnityEngine;

namespace RenviRia.IXVALIN.ScriptableObj.Sound
{
    [CreateAssetMenu(fileName = "CustomSound", menuName = "RealmCraft/CustomSound")]
    public class CustomSound : ScriptableObject
    {
        [SerializeField] 
        private AudioClip audioClip;

        [SerializeField] 
        private float startPoint;

        [SerializeField] 
        private float delayTime;

        public void PlayCLip(AudioSource audioSource)
        {
            audioSource.clip = audioClip;
            audioSource.time = startPoint;

            audioSource.Play();
        }

        public void PlayDelayed(AudioSource audioSource)
        {
            audioSource.clip = audioClip;
            audioSource.time = startPoint;

            audioSource.PlayDelayed(delayTime);
        }
    }
}
