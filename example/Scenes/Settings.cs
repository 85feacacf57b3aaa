using UnityEngine;

// Settings: the settings screen. WideSettingsGui with its music and sound sliders, the fullscreen,
// vsync, quit and close buttons, the reset button (and the new game plus and full reset buttons it
// shows once the door is open), the version and ace level texts; FingerInputManager takes the
// taps to the buttons.
public static class Settings
{
    public static void Build()
    {
        Scenes.MainCamera();
        Scenes.Initialiser();
        Scenes.Object<FingerInputManager>("FingerInputManager");

        var gui = Scenes.Object<WideSettingsGui>("WideSettingsGui");
        gui.background = Scenes.Sprite(Scenes.Child(gui, "Background", new Vector3(0, 0, 1)), "SettingsBackground");
        gui.musicSlider = Slider(gui, "MusicSlider", 40);
        gui.soundSlider = Slider(gui, "SoundSlider", 10);
        gui.FullScreenButton = Button(gui, "FullScreenButton", -60, -30, "FullScreen_On", "FullScreen_Off");
        gui.VsyncButton = Button(gui, "VsyncButton", 0, -30, "Vsync_On", "Vsync_Off");
        gui.QuitButton = Button(gui, "QuitButton", 60, -30, "QuitButton", "");
        gui.resetButton = Button(gui, "ResetButton", -60, -65, "ResetButton", "");
        gui.resetButtonText = Scenes.Text(Scenes.Child(gui.resetButton, "Text", new Vector3(0, 0, -1)), "Reset\nGame");
        gui.NewGamePlusButton = Button(gui, "NewGamePlusButton", 0, -65, "NewGamePlusButton", "");
        gui.NewGamePlusButton.gameObject.active = false;
        gui.FullResetButton = Button(gui, "FullResetButton", 60, -65, "FullResetButton", "");
        gui.FullResetButton.gameObject.active = false;
        gui.closeButton = Button(gui, "CloseButton", 110, 80, "CloseButton", "");
        gui.versionMesh = Scenes.Text(Scenes.Child(gui, "Version", new Vector3(100, -90, -1)), "");
        gui.paradigmMesh = Scenes.Text(Scenes.Child(gui, "AceLevel", new Vector3(-100, 80, -1)), "");
    }

    // A bar whose handle slides between two points 100 units apart.
    static SliderBar Slider(Component gui, string name, float y)
    {
        var slider = Scenes.Child<SliderBar>(gui, name, new Vector3(0, y, -1));
        Scenes.Sprite(slider.gameObject, "SliderBar");
        Scenes.Box(slider.gameObject, new Vector3(110, 12, 1));
        slider.startPoint = new Vector3(-50, 0, 0);
        slider.endPoint = new Vector3(50, 0, 0);
        slider.handle = Scenes.Sprite(Scenes.Child(slider, "Handle", new Vector3(0, 0, -1)), "SliderHandle").transform;
        return slider;
    }

    static FingerTappable Button(Component gui, string name, float x, float y, string onSprite, string offSprite)
    {
        var button = Scenes.Child<FingerTappable>(gui, name, new Vector3(x, y, -1));
        Scenes.Sprite(button.gameObject, onSprite);
        Scenes.Box(button.gameObject, new Vector3(40, 20, 1));
        button.onSpriteName = onSprite;
        button.offSpriteName = offSprite;
        return button;
    }
}
