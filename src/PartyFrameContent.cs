/*
 * Turns this party frame yellow while a dragged hero lies inside the frame's rectangle; dragged
 * heroes are the children of the object Canvas. The frame and hero IDs are shared through the
 * static DragFrameId and DragHeroId. The frame also shows the party's members from the Party table
 * in Heros/1 to Heros/5.
 */
using UnityEngine;
using UnityEngine.UI;

//パーティ枠 (PartyCanvas/Scroll/content/<パーティ番号>)
public class PartyFrameContent : MonoBehaviour
{
	//ドラッグ中のヒーローが重なっている枠とそのヒーローID (-1:なし)
	public static int DragFrameId = -1;
	public static int DragHeroId = -1;

	void Start()
	{
		PartyMemberLoad();
	}

	void Update()
	{
		// The object's name must be its party number; int.Parse throws on any other name, and on
		// any Canvas child over the frame whose name is not a number.
		int id = int.Parse(name);
		bool over = false;
		//ドラッグ中のヒーローはCanvasの下 (名前はヒーローID)
		GameObject canvas = GameObject.Find("Canvas");
		if (canvas != null)
		{
			foreach (Transform drag in canvas.transform)
			{
				// If several children lie over the frame, the last one found wins.
				if (Over(drag.position))
				{
					DragFrameId = id;
					DragHeroId = int.Parse(drag.name);
					over = true;
				}
			}
		}
		if (over)
		{
			transform.FindChild("BG/Frame").GetComponent<Image>().color = new Color(255f, 255f, 0f);
		}
		else
		{
			//重なっていない枠は白に戻す (共有の ID はこの枠のものだけ消す)
			if (DragFrameId == id)
			{
				DragFrameId = -1;
				DragHeroId = -1;
			}
			transform.FindChild("BG/Frame").GetComponent<Image>().color = new Color(255f, 255f, 255f);
		}
	}

	bool Over(Vector3 p)
	{
		RectTransform r = (RectTransform)transform;
		// The rectangle is taken as centred on the frame's position with size sizeDelta, so a
		// point exactly on the edge counts as over.
		return System.Math.Abs(p.x - r.position.x) <= r.sizeDelta.x / 2 && System.Math.Abs(p.y - r.position.y) <= r.sizeDelta.y / 2;
	}

	//Partyテーブルのメンバーを Heros/1～5 に表示
	public void PartyMemberLoad()
	{
		SqliteDatabase sqlDB = new SqliteDatabase("GameMaster.db");
		// The query uses the object's name, so the frame named 2 reads the row Party where id=2.
		DataTable dataTable = sqlDB.ExecuteQuery("select * from Party where id=" + name);
		foreach (DataRow dr in dataTable.Rows)
		{
			for (int i = 1; i <= Party.PartyNumMax; i++)
			{
				int hid = (int)dr["p" + i];
				Transform img = transform.FindChild("Heros/" + i + "/Image");
				img.FindChild("id").GetComponent<Text>().text = string.Empty + hid;
				Image image = img.GetComponent<Image>();
				// The sprite is cleared for every slot so an emptied slot shows nothing; a hero's
				// frames are loaded on first use, when frame 0 is still null.
				image.sprite = null;
				if (hid > 0)
				{
					if (General.heros[hid - 1, 0] == null)
					{
						General.HeroLoad(hid - 1);
					}
					image.sprite = General.heros[hid - 1, 0];
				}
				image.enabled = hid > 0;
			}
		}
	}
}
