/*
 * Holds only the chosen entry's index, which starts at the first entry.
 */
using UnityEngine;

//選択ボックス (まとめ売りのランクと種類)
public class ComboBox : MonoBehaviour
{
	public int SelectedIndex = 0;
}
