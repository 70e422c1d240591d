/*
 * Holds query results in memory: DataTable keeps column names and rows, and each DataRow maps a
 * column name to its value.
 */
using System.Collections.Generic;
using System;
//DataRow
public class DataRow:Dictionary<string,object>
{
    /// <summary>
    /// A missing column reads as null instead of throwing; assigning either adds the column or
    /// overwrites it.
    /// </summary>
    public new object this[string column]{
        get{
            if(this.ContainsKey(column))
            return base[column];
            return null;
        }
        set{

            if(this.ContainsKey(column))
            base[column]=value;
            else
            this.Add(column,value);
        }
    }
}
//DataTable
public class DataTable {

    public DataTable(){
        this.Columns=new List<string>();
        this.Rows=new List<DataRow>();
    }

    // 列名
    public List<string> Columns
    {
      get; set;
    }

    // 行
    public List<DataRow> Rows
    {
      get; set;
    }

    public DataRow this[int row]{
        get{
            return this.Rows[row];
        }
    }

    /// <summary>
    /// Values match Columns by position and must equal its count; for example, columns id and name
    /// with {1, "a"} give id=1 and name="a".
    /// </summary>
    public void AddRow(object[] values){
        if(values.Length!=this.Columns.Count){
            throw new IndexOutOfRangeException("The number of values in the row must match the number of column");
        }
        DataRow d=new DataRow();
        for(int i=0;i<values.Length;i++){
            d[this.Columns[i]]=values[i];
        }
        this.Rows.Add(d);
    }
}
