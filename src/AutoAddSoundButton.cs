using UnityEngine;
using UnityEngine.UI;
public class AutoAddSoundButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Button[] buttons;
        // Only buttons active at Start are found, so inactive or later-spawned buttons get no
        // click sound.
        buttons = FindObjectsOfType<Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].gameObject.AddComponent<UIButtonSound>();
        }
    }

}
