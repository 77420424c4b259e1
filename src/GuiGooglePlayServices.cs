using UnityEngine;

/// <summary>
/// Asks the player to sign in to Google Play and to rate the game at the right moments. After a
/// sign-in the cloud save and this install are brought together: the one played longer wins.
/// </summary>
public class GuiGooglePlayServices : MonoBehaviour
{
    private static GuiGooglePlayServices s_instance;

    private bool _loginAtExitFreeRide;

    public static GuiGooglePlayServices Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<GuiGooglePlayServices>();
                if (s_instance == null)
                    s_instance = new GameObject("GuiGooglePlayServices").AddComponent<GuiGooglePlayServices>();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Set once the sign-in prompt at the end of a mission has been shown this session.
    /// </summary>
    public bool LoginAtExitFreeRide
    {
        get { return _loginAtExitFreeRide; }
        set { _loginAtExitFreeRide = value; }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Login(LoginDelegate pCallback)
    {
        GooglePlayServicesHandler.Instance.Login((success) =>
        {
            if (success)
            {
                syncSavedGame();
            }
            if (pCallback != null)
            {
                pCallback(success);
            }
        });
    }

    /// <summary>
    /// A cloud save with more played time than this install is loaded; otherwise this install's
    /// progress is saved to the cloud.
    /// </summary>
    private void syncSavedGame()
    {
        GooglePlayServicesSavedGames savedGames = GooglePlayServicesHandler.Instance.SavedGames;
        if (savedGames == null)
            return;
        savedGames.OpenSavedGame((found, playedTime, description) =>
        {
            Configuration.Instance.UpdateTotalPlayedTime();
            if (found && playedTime > Configuration.Instance.getTotalPlayedTime())
            {
                savedGames.LoadSavedGame(null);
            }
            else
            {
                savedGames.Save(null);
            }
        });
    }

    /// <summary>
    /// True when the player has finished enough missions for the progress to be worth a cloud save.
    /// </summary>
    public bool ShouldSaveMissions()
    {
        return Configuration.Instance.getMissionsFinished() >= Common.cFinishedMissionsGPSLogin;
    }

    /// <summary>
    /// Asks to sign in to keep the progress; the callback hears false when the player declines.
    /// </summary>
    public void PrompShowGoogle(LoginDelegate pCallback)
    {
        GuiConfirm confirm = GuiManager.Instance.AddGui("GuiConfirm").GetComponent<GuiConfirm>();
        confirm.SetValues(Configuration.Instance.GetLanguageValue("lbl_login_save"), (accept) =>
        {
            if (accept)
            {
                Login(pCallback);
            }
            else if (pCallback != null)
            {
                pCallback(false);
            }
        });
    }

    /// <summary>
    /// Asks to rate the game, unless it is rated already and the prompt is not forced. Returns
    /// whether the prompt was shown. Rating opens the store page and thanks the player.
    /// </summary>
    public bool PrompRate(LoginDelegate pCallback, bool pForce)
    {
        if (!pForce && Configuration.Instance.getRated())
            return false;
        GuiConfirm confirm = GuiManager.Instance.AddGui("GuiConfirm").GetComponent<GuiConfirm>();
        confirm.SetValues(Configuration.Instance.GetLanguageValue("lbl_rate"), (accept) =>
        {
            if (accept)
            {
                Configuration.Instance.setRated(true);
                Application.OpenURL(Common.urlRate);
                GuiManager.Instance.AddGui("GuiThanks");
            }
            if (pCallback != null)
            {
                pCallback(accept);
            }
        });
        return true;
    }
}
