using UnityEngine;
using UnityEngine.UI;

//強化画面の種類表示 (ComboBox)
public class ItemUpGradeTypeSelect : MonoBehaviour
{
	//1.頭 2.鎧 3.盾 4.足 5.手 6.装飾 7.武器
	string[] names = { "", "頭", "鎧", "盾", "足", "手", "装飾", "武器" };

	public void ListName()
	{
		transform.FindChild("Text").GetComponent<Text>().text = names[General.SelectedItemType];
	}
}
