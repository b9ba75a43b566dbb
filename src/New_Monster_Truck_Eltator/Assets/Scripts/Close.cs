/*
 * Handles the unlock panel: qiubtn shows the unlock button, and btn closes QiuPanel. The unlock
 * button spends 100 coins through Begin.Static and adds one to the PlayerPrefs counter for the
 * item picked in Item.
 */
using UnityEngine;
using UnityEngine.UI;

public class Close : MonoBehaviour
{
    public Text Zuanshi_text;
    public Button btn;
    public Button qiubtn;
    public GameObject QiuPanel;
    public GameObject jiesuoBtn;
    public Button jiesuo_btn;
    public int BallCount;
    public static int zuanshiNum;

    private void Start()
    {
        qiubtn.onClick.AddListener(() =>
        {
            jiesuoBtn.SetActive(true);
        });
        btn.onClick.AddListener(() =>
        {
            QiuPanel.SetActive(false);
        });
        jiesuo_btn.onClick.AddListener(() =>
        {
            // The count comes from the displayed label text, so that text must be a plain integer.
            zuanshiNum = int.Parse(Zuanshi_text.text);
            // The check is strictly greater than 100, so exactly 100 coins cannot unlock. For
            // example, Item.id 3 increments the key "3".
            if (zuanshiNum > 100)
            {
                Begin.Static.AddCoins(-100);
                QiuPanel.SetActive(false);
                jiesuoBtn.SetActive(false);
                print(Item.id + "id");
                if (Item.id >= 0 && Item.id <= 7)
                {
                    string key = Item.id.ToString();
                    PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
                }
            }
        });
    }

    private void Update()
    {
    }
}
