/*
 * Highlights the bottom menu icon for the current scene. Awake sets every icon to 56.6 by 30, then
 * enlarges to a 56.6 square the one icon whose group contains the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class menu : MonoBehaviour
{
    public RectTransform[] icon;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    // シーンを読み込む前に実行される処理
    void Awake()
    {
        // Every icon is reset first, so only the matching one ends up enlarged.
        for (int i = 0; i < icon.Length; i++)
        {
            icon[i].sizeDelta = new Vector2(56.6f, 30);
        }

        Vector2 size2 = new Vector2(56.6f, 56.6f);
        //シーンの名前を取得します。
        string SceneName = SceneManager.GetActiveScene().name;

        if (SceneName == "main")
        {
            icon[0].sizeDelta = size2;
        }

        // Several scenes share one icon: quest and its confirm and complete scenes use icon 1, and
        // the ETC family below uses icon 5, so the array needs at least six entries for those
        // scenes.
        if (SceneName == "quest" || SceneName == "QuestConfirm" || SceneName == "QuestComplite")
        {
            icon[1].sizeDelta = size2;
        }
        if (SceneName == "hero")
        {
            icon[2].sizeDelta = size2;
        }

        if (SceneName == "party")
        {
            icon[3].sizeDelta = size2;
        }

        if (SceneName == "upgrade")
        {
            icon[4].sizeDelta = size2;
        }
        if (SceneName == "ETC" || SceneName == "ItemList" || SceneName == "library" ||
           SceneName == "option" || SceneName == "serial" || SceneName == "achievement")
        {
            icon[5].sizeDelta = size2;
        }


    }
}
