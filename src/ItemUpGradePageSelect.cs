/*
 * Shows the number of pages for the chosen item type as "1/n" in the child Text.
 */
using UnityEngine;
using UnityEngine.UI;

//強化画面のページ表示 (PageBox)
public class ItemUpGradePageSelect : MonoBehaviour
{
	//選んだ種類のアイテムのページ数を表示
	public void Page()
	{
		SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
		DataTable dataTable = sqlDB.ExecuteQuery("select count(id) as ct from item where type=" + General.SelectedItemType);
		int ct = 0;
		foreach (DataRow dr in dataTable.Rows)
		{
			ct = (int)dr["ct"];
		}
		// This rounds up: 31 items at 30 per page give (31 + 29) / 30 = 2, and no items give 0,
		// which is raised to 1.
		int pages = (ct + ItemSelectPage.PageViewCount - 1) / ItemSelectPage.PageViewCount;
		if (pages < 1)
		{
			pages = 1;
		}
		transform.FindChild("Text").GetComponent<Text>().text = "1/" + pages;
	}
}
