/*
 * Runs the title intro. Game time is slowed, then three real-time timers start the shadow fade,
 * the logo fade and the menu reveal. Update raises the alphas each frame, and Space or Submit
 * jumps everything to its final state. Each scene-loading button restores a time scale of 1 first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    public GameObject Logo;
    public GameObject LogoShadow;

    public GameObject MenuOptions;

    private bool logoFadingIn;
    private bool logoShadowFadingIn;
    private bool menuFadingIn;

    public float LogoFadeInDelay=8;
    public float LogoShadowFadeInDelay=6;
    public float MenuFadeInDelay=12;

    public float CustomTimeScale = 0.25f;

    public float QuickFadeStep = 0.0025f;
    public float SlowFadeStep = 0.0001f;

    // Start is called before the first frame update
    void Start()
    {
        // The delays use WaitForSecondsRealtime, so the slow time scale doesn't stretch them: the
        // shadow starts at 6 s, the logo at 8 s and the menu at 12 s of real time.
        Time.timeScale = CustomTimeScale;

        var logoImage = Logo.GetComponent<Image>();
        var logoShadowImage = LogoShadow.GetComponent<Image>();

        // Both images start black and fully transparent; the first fade step jumps their RGB to
        // the final colour.
        logoImage.color = new Color(0, 0, 0, 0);
        logoShadowImage.color = new Color(0, 0, 0, 0);

        MenuOptions.SetActive(false);

        StartCoroutine(startLogoFadeTimer());
        StartCoroutine(startLogoShadowFadeTimer());
        StartCoroutine(startMenuFadeTimer());
    }

    IEnumerator startLogoFadeTimer()
    {
        yield return new WaitForSecondsRealtime(LogoFadeInDelay);
        logoFadingIn = true;
    }

    IEnumerator startLogoShadowFadeTimer()
    {
        yield return new WaitForSecondsRealtime(LogoShadowFadeInDelay);
        logoShadowFadingIn = true;
    }

    IEnumerator startMenuFadeTimer()
    {
        yield return new WaitForSecondsRealtime(MenuFadeInDelay);
        menuFadingIn = true;
    }


    public void NewGame()
    {
        // The slow motion belongs to the intro.
        Time.timeScale = 1;
        SceneManager.LoadScene("New Game Demo Scene");
    }

    public void LoadGame()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Load Game");
    }

    public void OpenSettings()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Settings Menu");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    void Update()
    {
        // A skip sets the final colours and clears the flags. Timers still pending set their flags
        // later, but that changes nothing because the alphas are already at their caps.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetButton("Submit"))
        {
            var logoImage = Logo.GetComponent<Image>();
            var logoShadowImage = LogoShadow.GetComponent<Image>();
            MenuOptions.SetActive(true);
            logoShadowImage.color = new Color(0.1603774f, 0.08714567f, 0.0f, 0.67f);
            logoImage.color = new Color(1, 1, 1, 1);

            logoFadingIn = false;
            logoShadowFadingIn = false;
            menuFadingIn = false;
        }

        if (logoShadowFadingIn)
        {
            var logoShadowImage = LogoShadow.GetComponent<Image>();

            if (logoShadowImage.color.a < 0.67f)
            {
                // Steps are per frame, not per second: at 60 fps, 0.67 / 0.0025 = 268 frames,
                // about 4.5 s. The logo's 0.0001 step needs 10000 frames, about 167 s. The last
                // step can overshoot the cap by less than one step.
                logoShadowImage.color = new Color(0.1603774f, 0.08714567f, 0.0f, logoShadowImage.color.a + QuickFadeStep);
            }
        }

        if (logoFadingIn)
        {
            var logoImage = Logo.GetComponent<Image>();

            if (logoImage.color.a < 1)
            {
                logoImage.color = new Color(1, 1, 1, logoImage.color.a + SlowFadeStep);
            }
        }

        if (menuFadingIn)
        {
            // The menu appears all at once; it has no fade.
            MenuOptions.SetActive(true);
        }
    }
}
