using UnityEngine;

//アイテム一覧のページ
public class ItemSelectPage : MonoBehaviour
{
	//1ページに表示するアイテムの数
	public static int PageViewCount = 30;
}
