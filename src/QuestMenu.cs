/*
 * Drives one quest button; its GameObject name is the 1-based quest number used to index
 * QuestMenuBase's lists. Update relabels the button once the quest's status is 2. QuestMenu1
 * handles a click: it stores the quest number, then opens the completion scene for status 2, or
 * otherwise the party scene unless the label shows the quest as running.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestMenu : MonoBehaviour {

	void Start () {
	}


    // Update is called once per frame
    void Update ()
    {
        var no = int.Parse(transform.name);
        // QuestMenuBase sets status 2 when a sent quest's return time has passed.
        if (QuestMenuBase.go[no-1] == 2)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                transform.FindChild("QuestAction").GetComponent<Text>().text = "퀘스트 완료！";
            }
            else
            {
                transform.FindChild("QuestAction").GetComponent<Text>().text = "クエスト完了！";
            }
        }
    }

    public void QuestMenu1() {
		// The quest number is stored before any scene change, so the next scene can read it.
		QuestMenuBase.Quest = int.Parse(transform.name);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        // A finished quest goes straight to the completion scene.
        if (QuestMenuBase.go[QuestMenuBase.Quest - 1] == 2)
        {
            FadeManager.Instance.LoadLevel("QuestComplite", 0.1f);
        }
        else
        {

            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                // The running state is detected from the label text, so a running quest's click
                // does nothing. QuestToParty is set before the party scene loads.
                if (transform.FindChild("QuestAction").GetComponent<Text>().text != "퀘스트 실행중")
                {
                    General.QuestToParty = true;
                    FadeManager.Instance.LoadLevel("party", 0.1f);
                }
            }
            else
            {
                if (transform.FindChild("QuestAction").GetComponent<Text>().text != "クエスト実行中")
                {
                    General.QuestToParty = true;
                    FadeManager.Instance.LoadLevel("party", 0.1f);
                }
            }
        }
    }
}
