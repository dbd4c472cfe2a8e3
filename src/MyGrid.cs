/*
 * One clickable cell on the board. Init stores the cell's number and the owning CreateTable, and
 * must run before any click, because the cell asks that table for every result. When a pointer
 * goes down on the cell, it passes its value to AddIndex and plays the clip that matches the
 * result, with a random pitch and volume.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyGrid : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private Text text = null;
    [SerializeField] private Button btn = null;
    public int MyValue { get; private set; }
    public Button Btn { get { return btn; } }

    private CreateTable tableSystem = null;

    [Header("音效")]
    [SerializeField] private AudioSource audioSource = null;
    [SerializeField] private float minPitch = 0.5f;
    [SerializeField] private float maxPitch = 2;
    [SerializeField] private float minVolume = 0.5f;
    [SerializeField] private float maxVolume = 0.8f;
    [SerializeField] private AudioClip normalClip = null;
    [SerializeField] private AudioClip successClip = null;
    [SerializeField] private AudioClip failClip = null;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="value"></param>
    public void Init(int value, CreateTable system)
    {
        MyValue = value;
        text.text = MyValue.ToString();
        tableSystem = system;
    }

    private void Click()
    {
        // The result depends on the table's shared progress, not on this cell alone.
        ClickResult clickResult = tableSystem.AddIndex(MyValue);
        switch (clickResult)
        {
            case ClickResult.Normal:
                PlaySound(normalClip);
                break;
            case ClickResult.Fail:
                PlaySound(failClip);
                break;
            case ClickResult.Success:
                PlaySound(successClip);
                break;
            default:
                break;
        }
    }

    void PlaySound(AudioClip clip)
    {
        // Pitch is drawn from 0.5 to 2 by default, an octave either side of the clip's own pitch, so
        // every tap stays audible.
        audioSource.pitch = Random.Range(minPitch, maxPitch);
        // Volume is picked at random between minVolume and maxVolume for each shot, separately
        // from the pitch.
        audioSource.PlayOneShot(clip, Random.Range(minVolume, maxVolume));
    }

    /// <summary>
    /// Fires when the pointer is pressed rather than released, and needs an EventSystem and a
    /// raycast target on this object to receive the event.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        //这里可以直接监听点击事件，而不是在Start函数中。
        Click();
    }
}
