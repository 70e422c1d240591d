/*
 * Controls one party entry's quest departure button and opens the quest confirmation scene when it
 * is pressed. Start caches the first hero slot's id text and detects departure by comparing the
 * MSG label with the in-progress texts. Update then recomputes whether the button can be pressed
 * on every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PartyQuestGoButton : MonoBehaviour
{
    GameObject firstHeroId;
    bool sw;

    // Use this for initialization
    void Start()
    {
        firstHeroId = this.gameObject.transform.parent.FindChild("Heros/1/Image/id").gameObject;

        sw = false;

        //出発中判定
        if (this.gameObject.transform.parent.FindChild("MSG").GetComponent<Text>().text == "クエスト出発中" || this.gameObject.transform.parent.FindChild("MSG").GetComponent<Text>().text == "퀘스트진행중")
        {
            sw = true;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // An id of 0 (no hero) or a departed party disables the button. int.Parse throws if the
        // text is not a number.
        if (int.Parse(firstHeroId.GetComponent<Text>().text) == 0)
        {//ヒーローがいないパーティなら
            GetComponent<Button>().interactable = false;
        }
        else if (sw)
        {//出発中は使用できないように
            GetComponent<Button>().interactable = false;
        }
        else
        {
            GetComponent<Button>().interactable = true;
        }
    }

    public void GoQuest()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");

        //クエストを出発するパーティ番号を保存
        Party.PageCnt = int.Parse(transform.parent.name);

        // Party.PageCnt was just set to the parent's name, which is the departing party's id,
        // before the scene changes.
        FadeManager.Instance.LoadLevel("QuestConfirm", 0.2f);
    }
}
