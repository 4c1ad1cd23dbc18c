using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 装备表: a tab-separated text table in Resources, row 0 the header. ReadExcel(x, y) gives the
/// text of column x, row y.
/// </summary>
public static class ExcelRead {
	static List<string[]> table;

	public static string ReadExcel(int x, int y){
		if(table == null){
			table = new List<string[]>();
			TextAsset ta = Resources.Load("装备表", typeof(TextAsset)) as TextAsset;
			StreamReader reader = new StreamReader(new MemoryStream(ta.bytes));
			string line;
			while((line = reader.ReadLine()) != null){
				table.Add(line.Split('\t'));
			}
		}
		return table[y][x];
	}
}
