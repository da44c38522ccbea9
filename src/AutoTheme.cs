/*
 * Toggle button that mirrors PlayerInfo.autoThemeOn. A click flips the stored flag, and each
 * CHANGE_AUTOTHEME event copies the flag back into the button's state until the object is
 * destroyed.
 */
using UnityEngine;
using Renvarix;
using static Mahjong.GameModels;

public class AutoTheme : ToggleButton {
    protected override void OnInit() {
        activated = PlayerInfo.autoThemeOn;
        base.OnInit();
        EventDispatcher.Instance.addEventListener(UIEvent.CHANGE_AUTOTHEME, OnChangeAutoTheme);
    }

    private void OnChangeAutoTheme(BaseEvent evt) {
        activated = PlayerInfo.autoThemeOn;
    }

    protected override void OnClick() {
        base.OnClick();
        PlayerInfo.autoThemeOn = !PlayerInfo.autoThemeOn;
    }

    void OnDestroy()
    {
        EventDispatcher.Instance.removeEventListener(UIEvent.CHANGE_AUTOTHEME, OnChangeAutoTheme);
    }
}
