/*
 * Plays one randomly chosen clip from possibleClips on this object's AudioSource when it wakes. If
 * there is no AudioSource, it logs a warning and does nothing else.
 */
using UnityEngine;

public class AssignRandomAudioClip : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private AudioClip[] possibleClips;
    #endregion
    #region Funcitons
    private void Awake()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source == null)
        {
            Debug.LogWarning("No audio source attached to the game object to which this script is attached. Add audio source or remove script.");
            return;
        }

        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Length - 1.
        source.clip = possibleClips[Random.Range(0, possibleClips.Length)];
        source.Play();
    }
    #endregion
}
