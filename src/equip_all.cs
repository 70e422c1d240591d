/*
 * Changes the selected hero's equipment in the GameMaster.db database. Equip_Release_All reads the
 * hero's seven slot item ids, marks those items unequipped and clears the slots. Equip_Strongest
 * first calls it with type 1, so the hero's own gear returns to the pool of items with equip=0. It
 * then fills each slot with the best free item: highest attack+plus for weapons, defence+plus for
 * the five armor types, skilllv for accessories. Both paths end by loading the "hero" scene.
 */
using UnityEngine;
using System.Data;
using System;
using System.Collections.Generic;

public class equip_all : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	//--------------------------
	//	装備全はずし
	//--------------------------
	public void PressEquipReleaseButton()
	{
		Equip_Release_All(0);
		AudioManager.Instance.PlaySE ("se_yes");
	}

	/// <summary>
	/// With type 0 it reloads the hero scene itself; type 1 skips that so a caller can keep working
	/// before changing scene.
	/// </summary>
	public void Equip_Release_All(int type)
	{
		int heroid = General.SelectedHero;
		SqliteDatabase sqliteDB = new SqliteDatabase("GameMaster.db");
		string sql = "select * from Hero where id=" + heroid;
		DataTable dataTable = sqliteDB.ExecuteQuery(sql);
		int weapon = 0;
		int shield = 0;
		int armor = 0;
		int globe = 0;
		int shoes = 0;
		int helm = 0;
		int accesory = 0;
		// If no hero row matches, every slot id stays 0, so the updates below then target item id
		// 0.
		foreach (DataRow rows in dataTable.Rows)
		{
			weapon = (int)rows["Weapon"];
			shield = (int)rows["Shield"];
			armor = (int)rows["Armor"];
			globe = (int)rows["Globe"];
			shoes = (int)rows["Shoes"];
			helm = (int)rows["Helm"];
			accesory = (int)rows["Accesory"];
		}

		//装備を外す
		sql = "update item set equip=0 where id=" + weapon;
		sqliteDB.ExecuteQuery(sql);
		sql = "update item set equip=0 where id=" + shield;
		sqliteDB.ExecuteQuery(sql);
		sql = "update item set equip=0 where id=" + armor;
		sqliteDB.ExecuteQuery(sql);
		sql = "update item set equip=0 where id=" + globe;
		sqliteDB.ExecuteQuery(sql);
		sql = "update item set equip=0 where id=" + shoes;
		sqliteDB.ExecuteQuery(sql);
		sql = "update item set equip=0 where id=" + helm;
		sqliteDB.ExecuteQuery(sql);
		sql = "update item set equip=0 where id=" + accesory;
		sqliteDB.ExecuteQuery(sql);

		// Clears the hero's slots after freeing the items, so the item and hero tables stay
		// consistent.
		sql = "update hero set Weapon=0,Shield=0,Armor=0,Globe=0,Shoes=0,Helm=0,Accesory=0 where id=" + heroid;
		sqliteDB.ExecuteQuery(sql);
		if(type == 0)
		{
			General.ReturnView = 1;
			General.StatusReturn = 1;
			FadeManager.Instance.LoadLevel_nonAdd("hero", 0.1f);
		}
	}

	//--------------------------
	//	最大攻撃力、防御力
	//--------------------------
	public void Equip_Strongest()
	{
		Equip_Release_All(1);
		AudioManager.Instance.PlaySE ("se_yes");

		int heroid = General.SelectedHero;
		//武器
		//攻撃力、ID
		int atk = 0;
		int eqid = 0;
		int itemid = 0;
		List<equipItems> tmp_MaxAtkWeapon = new List<equipItems>();
		// Type 7 marks weapons. Only items with equip=0 are listed, which is why all gear is
		// released first.
		string sql = "SELECT weapon.id AS eqid, Max([attack]+[plus]) AS atk, item.id as itemid FROM weapon INNER JOIN item ON weapon.id = item.typeid WHERE item.type=7 AND item.equip=0 GROUP BY weapon.id, item.id ORDER BY Max([attack]+[plus]) DESC";
		SqliteDatabase sqliteDB = new SqliteDatabase("GameMaster.db");
		DataTable dataTable = sqliteDB.ExecuteQuery(sql);
		foreach (DataRow rows in dataTable.Rows)
		{
			eqid = (int)rows["eqid"];
			atk = (int)rows["atk"];
			itemid = (int)rows["itemid"];
			tmp_MaxAtkWeapon.Add(new equipItems(eqid, atk, itemid));
		}

		string s;
		if (0 < tmp_MaxAtkWeapon.Count)
		{
			//降順にソート
			tmp_MaxAtkWeapon.Sort((A, B) => { return B.num - A.num; });
			s = "update hero set weapon=" + tmp_MaxAtkWeapon[0].itemid + " where id=" + heroid;
			sqliteDB.ExecuteQuery(s);
			// The item's equip column holds the owning hero's id instead of a 0/1 flag.
			s = "update item set equip=" + heroid + " where id=" + tmp_MaxAtkWeapon[0].itemid;
			sqliteDB.ExecuteQuery(s);
		}

		string EquipType = string.Empty;
		// Item types 1 to 5 map to these table names, and each name is also the hero column to
		// set.
		for (int i = 1; i < 6; i++)
		{
			tmp_MaxAtkWeapon.Clear();
			EquipType = string.Empty;
			switch (i)
			{
			case 1:
				EquipType = "helm";
				break;
			case 2:
				EquipType = "armor";
				break;
			case 3:
				EquipType = "shield";
				break;
			case 4:
				EquipType = "shoes";
				break;
			case 5:
				EquipType = "globe";
				break;
			}
			sql = "SELECT " + EquipType + ".id AS eqid, Max([defence]+[plus]) AS atk, item.id as itemid " +
				" FROM " + EquipType + " INNER JOIN item ON " + EquipType + ".id = item.typeid" +
				" WHERE (((item.type)=" + i +") AND ((item.equip)=0)) GROUP BY " + EquipType + ".id, item.id ORDER BY Max([defence]+[plus]) DESC";

			dataTable = sqliteDB.ExecuteQuery(sql);
			foreach (DataRow rows in dataTable.Rows)
			{
				eqid = (int)rows["eqid"];
				atk = (int)rows["atk"];
				itemid = (int)rows["itemid"];
				tmp_MaxAtkWeapon.Add(new equipItems(eqid, atk, itemid));
			}

			if (0 < tmp_MaxAtkWeapon.Count)
			{
				//降順にソート
				tmp_MaxAtkWeapon.Sort((A, B) => { return B.num - A.num; });
				s = "update hero set " + EquipType + "=" + tmp_MaxAtkWeapon[0].itemid + " where id=" + heroid;
				sqliteDB.ExecuteQuery(s);
				s = "update item set equip=" + heroid + " where id=" + tmp_MaxAtkWeapon[0].itemid;
				sqliteDB.ExecuteQuery(s);
			}
		}

		List<equipAccesory> tmp_MaxLvAccesory = new List<equipAccesory>();
		// Type 6 is an accessory; the pick goes by highest skill level alone.
		sql = "SELECT Max(item.skilllv) AS lv, item.id as itemid FROM item, accesory WHERE (((item.type)=6) AND ((item.equip)=0)) GROUP BY item.id ORDER BY Max(item.skilllv) DESC;";
		DataTable dataTable2 = sqliteDB.ExecuteQuery(sql);
		foreach (DataRow rows in dataTable2.Rows)
		{
			int lv = (int)rows["lv"];
			int id = (int)rows["itemid"];
			tmp_MaxLvAccesory.Add(new equipAccesory(lv, id));
		}

		if (0 < tmp_MaxLvAccesory.Count)
		{
			//降順にソート
			tmp_MaxLvAccesory.Sort((A, B) => { return B.lv - A.lv; });
			s = "update hero set accesory=" + tmp_MaxLvAccesory[0].itemid + " where id=" + heroid;
			sqliteDB.ExecuteQuery(s);
			s = "update item set equip=" + heroid + " where id=" + tmp_MaxLvAccesory[0].itemid;
			sqliteDB.ExecuteQuery(s);
		}
		General.ReturnView = 1;
		General.StatusReturn = 1;
		FadeManager.Instance.LoadLevel_nonAdd("hero", 0.1f);
	}

	/// <summary>
	/// One query row: the equipment table id, its combined stat value, and the item id to equip.
	/// </summary>
	public class equipItems
	{
		public int eqid;
		public int num;
		public int itemid;
		
		public equipItems(int e, int n, int i)
		{
			this.eqid = e;
			this.num = n;
			this.itemid = i;
		}
	}

	public class equipAccesory
	{
		public int lv;
		public int itemid;
		
		public equipAccesory(int l, int i)
		{
			this.lv = l;
			this.itemid = i;
		}
	}
}
