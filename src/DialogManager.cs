/*
 * Asks a yes/no question by copying the SelectDialog prefab under this object, which survives
 * scene loads. Its Message and three buttons are labelled from the texts last given to SetLabel.
 * Yes reports true, and No and Close both report false.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

//はい/いいえを聞くダイアログ。答えると一度だけ呼び返して閉じる
public class DialogManager : SingletonMonoBehaviour<DialogManager>
{
	string yesLabel = "はい";
	string noLabel = "いいえ";
	string closeLabel = "閉じる";

	new void Awake()
	{
		if (CheckInstance())
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	public void SetLabel(string yes, string no, string close)
	{
		yesLabel = yes;
		noLabel = no;
		closeLabel = close;
	}

	public void ShowSelectDialog(string message, Action<bool> callback)
	{
		GameObject dialog = (GameObject)Instantiate(Resources.Load("Prefab/SelectDialog"));
		dialog.name = "SelectDialog";
		dialog.transform.SetParent(transform, false);
		dialog.transform.FindChild("Message").GetComponent<Text>().text = message;
		// This flag is shared by all three listeners, so a second click before Destroy takes
		// effect does not call back again.
		bool answered = false;
		string[] buttons = { "Yes", "No", "Close" };
		string[] labels = { yesLabel, noLabel, closeLabel };
		for (int i = 0; i < buttons.Length; i++)
		{
			// result is made inside the loop so each listener keeps its own value; i itself would
			// be read after the loop, when it is already 3.
			bool result = i == 0;
			Transform b = dialog.transform.FindChild(buttons[i]);
			b.FindChild("Text").GetComponent<Text>().text = labels[i];
			b.GetComponent<Button>().onClick.AddListener(() =>
			{
				if (answered)
				{
					return;
				}
				answered = true;
				Destroy(dialog);
				callback(result);
			});
		}
	}
}
