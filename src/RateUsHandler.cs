/*
 * Decides when to show the rating dialog by counting scene starts in PlayerPrefs and comparing the
 * count with a threshold set by the player's last answer. It also records the answer given through
 * eventHandler.
 */
using UnityEngine;

public class RateUsHandler : MonoBehaviour
{
    public const string PREF_RATING_RESPONSE = "RATING_RESPONSE";
    public const string PREF_NO_OF_TIMES_PLAYED = "NO_OF_TIMES_PLAYED";

    /// <summary>
    /// Stored under PREF_RATING_RESPONSE; when nothing is stored, the answer counts as LATER.
    /// </summary>
    public const int RATING_RESPONSE_RATEUS = 1;
    public const int RATING_RESPONSE_LATER = 2;
    public const int RATING_RESPONSE_NO = 3;

    public GameObject RateUsDilog;

    void Start()
    {
        HideDilaog();

        // IsGameStart is false only on the first Start after launch, so the count restarts at 0 on
        // each app run.
        if(!GameManager.Instance.IsGameStart)
        {
            GameManager.Instance.IsGameStart = true;
            PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, 0);
        }

        // Example: on a fresh launch with no stored answer the count goes 1, 2, 3; at 3 the dialog
        // shows and the count resets to 0, so it shows again on the sixth start. After yes it
        // waits for 10, after no for 6.
        int no_of_time_played = PlayerPrefs.GetInt(PREF_NO_OF_TIMES_PLAYED, 0) + 1;
        PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, no_of_time_played);

        int response = PlayerPrefs.GetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_LATER);

        if(response == RATING_RESPONSE_RATEUS && no_of_time_played == 10)
        {
            showDilaog();
            PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, 0);
        }
        else if(response == RATING_RESPONSE_LATER && no_of_time_played == 3)
        {
            showDilaog();
            PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, 0);
        }
        else if(response == RATING_RESPONSE_NO && no_of_time_played == 6)
        {
            showDilaog();
            PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED, 0);
        }
    }

    void showDilaog()
    {
        RateUsDilog.SetActive(true);
    }

    void HideDilaog()
    {
        RateUsDilog.SetActive(false);
    }

    /// <summary>
    /// btnTag comes from the dialog buttons; any other tag does nothing.
    /// </summary>
    public void eventHandler(string btnTag)
    {
        switch(btnTag)
        {
            case "no":
                PlayerPrefs.SetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_NO);
                HideDilaog();
                SendMail();
                break;
            case "yes":
                PlayerPrefs.SetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_RATEUS);
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.police.motorbike.game");
                HideDilaog();
                break;
            case "later":
                PlayerPrefs.SetInt(PREF_RATING_RESPONSE, RATING_RESPONSE_LATER);
                HideDilaog();
                break;
        }
    }

    public void SendMail()
    {
        string recepient = "feedback@publisher.example";
        string subject = MyEscapeURL("Feedback :" + Application.productName + "|" + Application.identifier + "|" + Application.platform);
        string body = MyEscapeURL("");
        Application.OpenURL("mailto:" + recepient + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        // EscapeURL writes spaces as '+', which a mailto link does not decode, so they are
        // replaced with %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
