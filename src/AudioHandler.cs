/*
 * Plays sound effects through one AudioSource, and AudioHandler.Instance gives other code access
 * to it.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sound effects through one AudioSource.
/// </summary>
public class AudioHandler : MonoBehaviour
{
    public static AudioHandler Instance;

    public AudioSource Source;

    /// <summary>
    /// Scenes fills each of these fields by reflection with a clip named after the field minus
    /// "Audio_", for example "Click".
    /// </summary>
    public AudioClip Audio_Click;
    public AudioClip Audio_CorrectIngredient;
    public AudioClip Audio_SmallGrill;
    public AudioClip Audio_WrongIngredient;
    public AudioClip Audio_Grill;
    public AudioClip Audio_ItemBaked;
    public AudioClip Audio_BurnedItem;
    public AudioClip Audio_TrayFinished;
    public AudioClip Audio_BuyIAP;

    void Awake()
    {
        Instance = this;
    }

    public void PlayClick()
    {
        PlaySound(Audio_Click);
    }

    public void PlaySound(AudioClip Clip)
    {
        // PlayOneShot lets several clips overlap on the same source.
        Source.PlayOneShot(Clip);
    }
}
