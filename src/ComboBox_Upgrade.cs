/*
 * Holds only the chosen page's index, which starts at the first entry.
 */
using UnityEngine;

//強化画面のページ選択ボックス
public class ComboBox_Upgrade : MonoBehaviour
{
	public int SelectedIndex = 0;
}
