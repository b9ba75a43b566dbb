/*
 * Fills a grid with AllCount item buttons, each named by its index. A click looks up that index's
 * PlayerPrefs counter to choose between the use panel and the asdasd panel. It stores the index in
 * the static id, which Close reads for unlocking and shiyong_btn copies into pifuid.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public GameObject asdasd;
    public GridLayoutGroup grid;
    public GameObject itemPrefab;
    public Sprite[] ItemSprites;
    private string newName;
    public static int id;
    public Button shiyong_btn;
    public GameObject shiyong_obj;
    public static int pifuid;
    public GameObject QiuPanel;
    public int AllCount = 10;

    private void Start()
    {
        shiyong_btn.onClick.AddListener(() =>
        {
            // pifuid takes whichever id was selected last, whether or not it has been unlocked.
            pifuid = id;
            shiyong_obj.SetActive(false);
            QiuPanel.SetActive(false);
        });

        // ItemSprites needs at least AllCount (default 10) entries, or indexing it throws.
        for (int index = 0; index < AllCount; index++)
        {
            GameObject item = Instantiate(itemPrefab, grid.transform);
            item.name = index.ToString();
            item.GetComponent<Image>().sprite = ItemSprites[index];
            item.GetComponent<Button>().onClick.AddListener(OnItemClicked);
        }
    }

    private void OnItemClicked()
    {
        // The clicked button is found through the EventSystem's selection, and its name holds its
        // index.
        string selectedName = EventSystem.current.currentSelectedGameObject.name;
        print(selectedName + "===");

        int selectedId;
        // Names that are not numbers 0–7 (such as "8" or "9") return early and leave id unchanged.
        if (!int.TryParse(selectedName, out selectedId) || selectedId < 0 || selectedId > 7)
        {
            return;
        }

        // A counter of 1 or more (set by Close) shows the use panel; otherwise the asdasd panel is
        // shown.
        if (PlayerPrefs.GetInt(selectedName, 0) >= 1)
        {
            if (selectedId == 4)
            {
                print(PlayerPrefs.GetInt("4", 0) + "=======PlayerPrefs.GetInt");
            }
            else if (selectedId == 1)
            {
                print("11111");
            }
            asdasd.SetActive(false);
            shiyong_obj.SetActive(true);
            if (selectedId == 0)
            {
                print("0000");
            }
        }
        else
        {
            shiyong_obj.SetActive(false);
            asdasd.SetActive(true);
        }
        id = selectedId;
    }

    private void Update()
    {
    }
}
