/*
 * Holds the positions of fields in a scenario line and can look up the scenario table row for the
 * scene after the current one. It also has a switch keyed on the command type names BG, CHAR,
 * CHAR_MOVE, TALK and WINDOW.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Numerics;
using System.Collections.Generic;

public class Scenario : MonoBehaviour
{
	/// <summary>
	/// id and sceneid are used as indexes into sceneLine, not as values. id defaults to 0 and
	/// sceneid to 1.
	/// </summary>
	int id;

	static Dictionary<string, int> ib;

	int sceneid = 1;
	int type = 2;

	int bgsrc = 3;

	int char_location = 3;
	int char_src = 4;
	int char_direction = 5;
	int char_wait = 6;

	int char_move_location = 3;
	int char_move_src = 4;
	int char_move_direction = 5;
	int char_move_moveX = 6;
	int char_move_wait = 7;

	int talk_mess = 3;
	int talk_wait = 4;

	int sw = 3;

	List<string> sceneLine = new List<string>();


	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{	
		
	}

	void ReadLine () {
		SqliteDatabase sqlDB = new SqliteDatabase ("GameMaster.db");
		// The scene asked for is the current scene number plus one. The current number is parsed
		// from sceneLine, and this happens before sceneLine is cleared below.
		string sqlQuery = "select * from scenario where id=" + sceneLine[id] + " and scene=" + (int.Parse(sceneLine[sceneid]) + 1);
		DataTable ds = sqlDB.ExecuteQuery (sqlQuery);
		sceneLine.Clear();
		foreach (DataRow dr in ds.Rows) {
			
			for (int i = 0; i < dr.Count -1; i++) {
			}
			
		}
	}

	private void Scenario_script (string type) {
		switch (type) {
			case ("BG"):
				break;
			case ("CHAR"):
				break;
			case("CHAR_MOVE"):
				break;
			case("TALK"):
				break;
			case("WINDOW"):
				break;
		}

	}
}
