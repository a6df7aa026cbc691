/*
 * Builds the main menu and the intro in code: each builder makes a root, puts a canvas under it,
 * adds widgets and components, sets their fields and listeners, and activates the root as its last
 * step. On the menu, the play button loads scene 1 with the player reset, the quit button quits,
 * and two sliders drive Music and SFX volume. The intro hands its skip behaviour, fade image and
 * animation clip to the components that run it.
 */
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The main menu (scene 0) and the intro (scene 1).
/// </summary>
public static class MenuScene
{
    public static void BuildMenu()
    {
        GameObject root = Root("MainMenu");
        GameObject canvas = Obj("Menu", root.transform);
        canvas.Add<Canvas>();
        Transform t = canvas.transform;
        Text("Title", t, "The Digger's Deck", 960, 900);

        // Btn gets no target or method here; the click listeners are attached below, the scene
        // load first and the click sound after it.
        Button play = Btn("PlayButton", t, null, null, 960, 600);
        SceneIndexLoader loader = play.gameObject.Add<SceneIndexLoader>();
        loader.ShouldResetPlayer = true;
        play.onClick.AddPersistentListener(loader, nameof(SceneIndexLoader.LoadSceneIndex), 1);
        ClickSound(play);
        Button quit = Btn("QuitButton", t, null, null, 960, 400);
        quit.onClick.AddPersistentListener(quit.gameObject.Add<GameQuit>(), nameof(GameQuit.QuitGame));
        ClickSound(quit);

        // Each pass names the slider after its VCA, MusicVolume at y 300 or SFXVolume at y 250,
        // and binds SetVolume without a fixed argument so it takes the slider's value.
        foreach (string vca in new[] { "Music", "SFX" })
        {
            Slider slider = Bar(vca + "Volume", t, 960, vca == "Music" ? 300 : 250);
            VcaController controller = slider.gameObject.Add<VcaController>();
            controller.VcaName = vca;
            slider.onValueChanged.AddPersistentListener(controller, nameof(VcaController.SetVolume));
        }
        root.SetActive(true);
    }

    private static void ClickSound(Button button)
    {
        ButtonSfx sfx = button.gameObject.Add<ButtonSfx>();
        sfx.reference = Event("event:/SFX/Click");
        button.onClick.AddPersistentListener(sfx, nameof(ButtonSfx.PlayButtonSfx));
    }

    public static void BuildIntro()
    {
        GameObject root = Root("Intro");
        root.Add<QuitGameOnKeypress>();
        GameObject canvas = Obj("IntroCanvas", root.transform);
        canvas.Add<Canvas>();
        Img("IntroImage", canvas.transform, Sprite("the old ones, long ago"), 960, 540);
        GameObject skipPanel = Obj("SkipPanel", canvas.transform, 1700, 100);
        Text("SkipText", skipPanel.transform, "Hold E to skip");

        GameObject intro = Obj("IntroPlayer", canvas.transform);
        SkipBehaviour skip = intro.Add<SkipBehaviour>();
        skip.SkipPanel = skipPanel;
        skip.progressSlider = Bar("SkipProgress", skipPanel.transform);
        skip.Set("skipEffect", 0);
        Image fade = Img("Fade", canvas.transform, Sprite("black"), 960, 540, false);
        // Black with zero alpha, so the fade image covers nothing at first.
        fade.color = new Color(0, 0, 0, 0);
        intro.Add<SceneChangeFader>().Set("fadeImage", fade).Set("fadeDuration", 1f);
        IntroBehaviour behaviour = intro.Add<IntroBehaviour>();
        behaviour.skipBehaviour = skip;
        behaviour.introAnimation = new AnimationClip { name = "Intro", length = 6 };
        root.SetActive(true);
    }
}
