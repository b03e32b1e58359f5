using UnityEngine;
using UnityEngine.Events;

public class ButtonEat : MonoBehaviour
{
    public GameObject tryMenu;
    public AudioSource audioSource;

    public void TryEat()
    {
        tryMenu.SetActive(true);
        PlayAudio();
    }
    public void CancelEat()
    {
        tryMenu.SetActive(false);
        PlayAudio();
    }
    public void FinalEat()
    {
        // Removing the object that every spawned fruit is parented under takes them all with it
        // and resets the count, so the bowl starts empty.
        GameObject.FindWithTag("GameController").GetComponent<FruitSpawner>().ResetFruit();
        tryMenu.SetActive(false);
        PlayAudio();
    }
    void PlayAudio()
    {
        // The sound is optional; an unassigned source just skips playback.
        if (audioSource)
        {
            audioSource.Play();
        }
    }
}
