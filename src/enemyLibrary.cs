/*
 * Shows one monster per floor in a library view, with a Slider that holds the 1-based floor
 * number. The arrow handlers step the slider within 1 and General.DungeonMax and then refresh. The
 * refresh loads a floor's row from the enemyMasterN table into the shared General arrays the first
 * time, using an empty sprite path to mean not yet loaded. It then shows the stats, or a black
 * silhouette with "???" while the floor is locked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Data;
using System.Numerics;

public class enemyLibrary : MonoBehaviour
{
	void Start()
	{
		// Starts on floor 1 and fills the labels at once, since setting the value here does not
		// call SliderValueChange by itself.
		GameObject.Find("Canvas/GameObject/Slider").GetComponent<Slider>().value = 1;
		SliderValueChange();
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void monChangeL()
	{
		float now = GameObject.Find("Canvas/GameObject/Slider").GetComponent<Slider>().value;
		now--;
		// Keeps the floor at 1 or more; SliderValueChange subtracts one to get an index, so floor
		// 0 would give index -1.
		if (now <= 0)
		{
			now = 1;
		}
		GameObject.Find("Canvas/GameObject/Slider").GetComponent<Slider>().value = now;
		SliderValueChange();
	}

	public void monChangeR()
	{
		float now = GameObject.Find("Canvas/GameObject/Slider").GetComponent<Slider>().value;
		now++;
		if (now > General.DungeonMax)
		{
			now = General.DungeonMax;
		}
		GameObject.Find("Canvas/GameObject/Slider").GetComponent<Slider>().value = now;
		SliderValueChange();
	}

	/// <summary>
	/// Turns the slider value into a 0-based index and fills the General caches on a miss. It then
	/// sets the image and six labels in Korean when the system language is Korean, and in Japanese
	/// otherwise.
	/// </summary>
	public void SliderValueChange()
	{
		string sql = string.Empty;
		int now = int.Parse("" + GameObject.Find("Canvas/GameObject/Slider").GetComponent<Slider>().value);
		now--;
		//モンスターの画像を変更
		Image img1 = GameObject.Find("Canvas/GameObject/Image").GetComponent<Image>();
		// An empty sprite path marks a floor not yet read from the database; later views use the
		// filled arrays without a query.
		if (General.EnemySpriteSrc[now] == string.Empty)
		{
			//スイッチデータベースに接続
			SqliteDatabase sqliteDB = new SqliteDatabase("GameMaster.db");

			//データーベースからデータを読み来る。
			sql = "select * from enemyMasterN where id=" + (now + 1);

			//テーブルに読み込み
			DataTable dataTable = sqliteDB.ExecuteQuery(sql);
			foreach (DataRow row in dataTable.Rows)
			{
				string t = (string)row["SRC"];
				// Strips ".png" because Resources.Load takes paths with no file extension.
				t = t.Replace(".png", "");
				General.EnemySpriteSrc[now] = "sprite/enemy/" + t;

				General.EnemyHP[now] = new BigInteger((string)row["HP"]);
				General.EnemyPrise[now] = new BigInteger((string)row["PRISE"]);
				General.EnemyPay[now] = new BigInteger((string)row["PAY"]);
				General.EnemyAttack[now] = new BigInteger((string)row["ATTACK"]);

				General.EnemyDown[now] = (int)row["DOWN"];
				General.EnemyOpen[now] = (int)row["OPEN"];
				General.EnemyRank[now] = (int)row["RANK"];
			}
		}
		img1.sprite = Resources.Load<Sprite>(General.EnemySpriteSrc[now]);
		img1.SetNativeSize();

		if (General.EnemyOpen[now] == 1)
		{
			img1.color = Color.white;
			if (Application.systemLanguage == SystemLanguage.Korean)
			{
				GameObject.Find("Canvas/GameObject/monID").GetComponent<Text>().text = "Floor:" + (now + 1);
				GameObject.Find("Canvas/GameObject/monHP").GetComponent<Text>().text = "기본HP:" + General.EnemyHP[now];
				GameObject.Find("Canvas/GameObject/monDOWN").GetComponent<Text>().text = "격퇴수:" + General.StringFormat(General.EnemyDown[now]);
				GameObject.Find("Canvas/GameObject/monGold").GetComponent<Text>().text = "기본Gold:" + General.StringFormat(General.EnemyPay[now]);
				// Exp is Pay/10 times (Down × Rank + 1), using integer division. Example: Pay 250,
				// Down 3, Rank 2 gives 25 × 6 + 25 = 175.
				GameObject.Find("Canvas/GameObject/monExp").GetComponent<Text>().text = "기본Exp:" + (General.StringFormat((General.EnemyPay[now] / 10) * (General.EnemyDown[now] * General.EnemyRank[now]) + General.EnemyPay[now] / 10));
				GameObject.Find("Canvas/GameObject/monRank").GetComponent<Text>().text = "랭크:" + General.EnemyRank[now];
			}
			else
			{
				GameObject.Find("Canvas/GameObject/monID").GetComponent<Text>().text = "Floor:" + (now + 1);
				GameObject.Find("Canvas/GameObject/monHP").GetComponent<Text>().text = "基本HP:" + General.EnemyHP[now];
				GameObject.Find("Canvas/GameObject/monDOWN").GetComponent<Text>().text = "倒した数:" + General.StringFormat(General.EnemyDown[now]);
				GameObject.Find("Canvas/GameObject/monGold").GetComponent<Text>().text = "基本Gold:" + General.StringFormat(General.EnemyPay[now]);
				GameObject.Find("Canvas/GameObject/monExp").GetComponent<Text>().text = "基本Exp:" + (General.StringFormat((General.EnemyPay[now] / 10) * (General.EnemyDown[now] * General.EnemyRank[now]) + General.EnemyPay[now] / 10));
				GameObject.Find("Canvas/GameObject/monRank").GetComponent<Text>().text = "ランク:" + General.EnemyRank[now];
			}
		}
		else
		{
			// Locked floors show the sprite as a solid black silhouette, and every stat after the
			// floor number is hidden.
			img1.color = Color.black;
			if (Application.systemLanguage == SystemLanguage.Korean)
			{
				GameObject.Find("Canvas/GameObject/monID").GetComponent<Text>().text = "Floor:" + (now + 1);
				GameObject.Find("Canvas/GameObject/monHP").GetComponent<Text>().text = "기본HP:???";
				GameObject.Find("Canvas/GameObject/monDOWN").GetComponent<Text>().text = "격퇴수:???";
				GameObject.Find("Canvas/GameObject/monGold").GetComponent<Text>().text = "기본Gold:???";
				GameObject.Find("Canvas/GameObject/monExp").GetComponent<Text>().text = "기본Exp:???";
				GameObject.Find("Canvas/GameObject/monRank").GetComponent<Text>().text = "랭크:???";
			}
			else
			{
				GameObject.Find("Canvas/GameObject/monID").GetComponent<Text>().text = "Floor:" + (now + 1);
				GameObject.Find("Canvas/GameObject/monHP").GetComponent<Text>().text = "基本HP:???";
				GameObject.Find("Canvas/GameObject/monDOWN").GetComponent<Text>().text = "倒した数:???";
				GameObject.Find("Canvas/GameObject/monGold").GetComponent<Text>().text = "基本Gold:???";
				GameObject.Find("Canvas/GameObject/monExp").GetComponent<Text>().text = "基本Exp:???";
				GameObject.Find("Canvas/GameObject/monRank").GetComponent<Text>().text = "ランク:???";
			}
		}
	}
}
