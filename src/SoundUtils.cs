/*
 * Listens to the Toggle on the same object and, each time it switches off, raises the Click_Button
 * event with the configured sound type.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaFramework;

/// <summary>
/// 不播放播放
/// </summary>
public class SoundUtils : MonoBehaviour
{
    public ButtonClickSoundType soundType = ButtonClickSoundType.Weak;//设置点击音效类型

    void Start()
    {
        Toggle toggle = transform.GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnToggleValueChange);
    }

    private void OnToggleValueChange(bool isOn)
    {
        if (!isOn)
        {
            EventDispatcher.TriggerEvent<ButtonClickSoundType>("Click_Button", soundType);
        }
    }
}
