/*
 * Saves a screenshot whenever the configured key is pressed. Each file name is the prefix, then a
 * counter, then the suffix, and the counter goes up after every capture so later shots don't
 * overwrite earlier ones.
 */
using UnityEngine;

public class CaptureScreen : MonoBehaviour
{
    [SerializeField] private KeyCode triggerKey = KeyCode.Space;
    [SerializeField] private string preName = "饭的图";
    [SerializeField] private int startIndex = 0;
    private string suffix = ".png";

    private void Update()
    {
        if (Input.GetKeyDown(triggerKey))
        {
            MyCaptureScreen();
        }
    }

    void MyCaptureScreen()
    {
        string saveName = preName + startIndex.ToString() + suffix;
        Debug.Log("截图 " + saveName + "  ：在项目目录中可查看！");
        ScreenCapture.CaptureScreenshot(saveName);
        startIndex++;
    }
}
