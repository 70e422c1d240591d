// Replacement of the SQLite kit's SqliteDatabase (the kit whose DataTable and DataRow are src/DataTable.cs).
// Every statement goes through ExecuteQuery and is handed on to Microsoft.Data.Sqlite. The file lives under
// Application.persistentDataPath; when it is not there yet it is made from the game's data, GameMaster.sql.
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class SqliteDatabase
{
	readonly string path;

	public SqliteDatabase(string dbName)
	{
		path = Path.Combine(Application.persistentDataPath, dbName);
		if (!File.Exists(path))
		{
			string script = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, Path.ChangeExtension(dbName, ".sql")));
			using (var connection = new SqliteConnection("Data Source=" + path + ".new;Pooling=False"))
			{
				connection.Open();
				SqliteCommand command = connection.CreateCommand();
				command.CommandText = script;
				command.ExecuteNonQuery();
			}
			File.Move(path + ".new", path, true);
		}
	}

	// 列は select の順、行は SQLite の報告する列名で。INTEGER は int、REAL は double、TEXT は string、NULL は null
	public DataTable ExecuteQuery(string query)
	{
		var table = new DataTable();
		using (var connection = new SqliteConnection("Data Source=" + path))
		{
			connection.Open();
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = query;
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					for (int i = 0; i < reader.FieldCount; i++) table.Columns.Add(reader.GetName(i));
					while (reader.Read())
					{
						var values = new object[reader.FieldCount];
						for (int i = 0; i < values.Length; i++)
						{
							object v = reader.GetValue(i);
							values[i] = v is DBNull ? null : v is long ? (object)(int)(long)v : v;
						}
						table.AddRow(values);
					}
				}
			}
		}
		return table;
	}
}
