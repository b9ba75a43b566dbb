/*
 * Runs the main menu: Start hooks each button to show or hide panels, load the "Game" scene, or
 * call a named method on the current Android activity. The coin total lives in PlayerPrefs under
 * "TotalCoins", and every add method reads it, adds, and writes it back. Awake publishes this
 * instance as Begin.Static so other scripts such as Close can change coins. The two private
 * callbacks take a string status and use it to pick which panels are visible.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Begin : MonoBehaviour
{
    public Button qiuxuanze_btn;
    public Button buyzuanshi;
    public GameObject Image_gift_buy;
    public GameObject QiuXuan_btn;
    public Text TotalCoinstext;
    public int totalCoins;
    public Button start_btn;
    /// <summary>
    /// Assigned in Awake, so Begin.Static is only usable after a Begin object has awoken.
    /// </summary>
    public static Begin Static;
    public Button buy;
    public GameObject xiayiye_11;
    public GameObject xiayiye_22;
    public GameObject xiayiye_33;
    public Button xiayiye_1;
    public Button xiayiye_2;
    public Button xiayiye_3;
    public Button gift_close;
    public GameObject SangeAnniu_obj;
    public Button Gift_Panel;

    /// <summary>
    /// Read only by StartCallBack: when it is true, any status other than "0" shows xiayiye_11.
    /// </summary>
    public static bool yincang = true;

    private void Start()
    {
        Gift_Panel.onClick.AddListener(() =>
        {
            CallActivity("Gift_Onclick");
        });
        gift_close.onClick.AddListener(() =>
        {
            Image_gift_buy.SetActive(false);
            SangeAnniu_obj.SetActive(true);
        });
        // The three xiayiye buttons chain panels 11 → 22 → 33 → Image_gift_buy, each one hiding
        // its own panel before showing the next.
        xiayiye_1.onClick.AddListener(() =>
        {
            xiayiye_11.SetActive(false);
            xiayiye_22.SetActive(true);
        });
        xiayiye_2.onClick.AddListener(() =>
        {
            xiayiye_22.SetActive(false);
            xiayiye_33.SetActive(true);
        });
        xiayiye_3.onClick.AddListener(() =>
        {
            xiayiye_33.SetActive(false);
            Image_gift_buy.SetActive(true);
        });
        qiuxuanze_btn.onClick.AddListener(() =>
        {
            QiuXuan_btn.SetActive(true);
        });
        buyzuanshi.onClick.AddListener(() =>
        {
            Image_gift_buy.SetActive(true);
        });
        buy.onClick.AddListener(() =>
        {
            CallActivity("Gift_Onclick");
        });
        start_btn.onClick.AddListener(() =>
        {
            SceneManager.LoadScene("Game");
        });
    }

    /// <summary>
    /// Gets the static currentActivity from the UnityPlayer Java class and calls the named method
    /// with no arguments; the using blocks release both JNI references.
    /// </summary>
    private static void CallActivity(string methodName)
    {
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call(methodName);
            }
        }
    }

    /// <summary>
    /// Only the status "1" grants 450 coins, closes the gift panel and restores SangeAnniu_obj; any
    /// other string changes nothing.
    /// </summary>
    private void Gift_CallBack(string num)
    {
        if (num == "1")
        {
            SangeAnniu_obj.SetActive(true);
            Static.AddCoins(450);
            Image_gift_buy.SetActive(false);
        }
    }

    /// <summary>
    /// Example: with "0", xiayiye_11 is hidden and the buttons are shown; with "1" and yincang
    /// true, xiayiye_11 is shown and the buttons are hidden.
    /// </summary>
    private void StartCallBack(string num)
    {
        if (num == "0")
        {
            xiayiye_11.SetActive(false);
            SangeAnniu_obj.SetActive(true);
        }
        else if (yincang)
        {
            xiayiye_11.SetActive(true);
            SangeAnniu_obj.SetActive(false);
        }
        else
        {
            xiayiye_11.SetActive(false);
            SangeAnniu_obj.SetActive(true);
        }
    }

    /// <summary>
    /// UpdateCoins uses only this instance's fields, so running it before Static is set is fine.
    /// </summary>
    private void Awake()
    {
        UpdateCoins();
        Static = this;
        CallActivity("Hei_Back");
    }

    private void Update()
    {
    }

    public void UpdateCoins()
    {
        totalCoins = PlayerPrefs.GetInt("TotalCoins", 0);
        TotalCoinstext.text = totalCoins.ToString();
    }

    /// <summary>
    /// The amount may be negative (Close passes -100). For example, a stored 300 plus 450 is
    /// written back as 750, and the label is then refreshed.
    /// </summary>
    public void AddCoins(int AddingCoins)
    {
        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) + AddingCoins);
        UpdateCoins();
    }

    /// <summary>
    /// Updates the stored value and totalCoins but not TotalCoinstext, so the label stays stale
    /// until the next UpdateCoins.
    /// </summary>
    public void YouxiLIBAO(int AddingCoins)
    {
        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) + AddingCoins);
        totalCoins = PlayerPrefs.GetInt("TotalCoins", 0);
    }

    /// <summary>
    /// Does exactly the same as AddCoins.
    /// </summary>
    public void AddBall(int AddingCoins)
    {
        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) + AddingCoins);
        UpdateCoins();
    }
}
