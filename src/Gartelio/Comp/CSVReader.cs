using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Gartelio.Comp
{
	/// <summary>
	/// Reads comma-separated text into a table of string columns. Each line is a record and each
	/// comma ends a cell. A cell that starts with a double quote runs to its closing quote, keeps
	/// the commas and line breaks inside, reads "" as one quote and loses its outer quotes; other
	/// cells are kept as they are, spaces included.
	/// </summary>
	internal class CSVReader
	{
		private string	m_Text;

		public CSVReader(string text)
		{
			m_Text = text;
		}

		/// <summary>
		/// One column per cell position up to the longest record. With isHeader the first record
		/// names the columns and is not a row. Empty text gives a table with no rows.
		/// </summary>
		public DataTable CreateDataTable(bool isHeader)
		{
			List<List<string>> records = ReadRecords();
			DataTable table = new DataTable();
			int columns = 0;
			foreach(List<string> record in records)
			{
				columns = Math.Max(columns, record.Count);
			}
			for(int i = 0; i < columns; i++)
			{
				// An empty name lets the table name the column itself.
				string name = string.Empty;
				if(isHeader && i < records[0].Count)
				{
					name = records[0][i];
				}
				table.Columns.Add(name, typeof(string));
			}
			for(int i = (isHeader ? 1 : 0); i < records.Count; i++)
			{
				table.Rows.Add(records[i].ToArray());
			}
			return(table);
		}

		private List<List<string>> ReadRecords()
		{
			List<List<string>> records = new List<List<string>>();
			List<string> record = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool inQuotes = false;
			bool lineEnded = true;

			for(int i = 0; i < m_Text.Length; i++)
			{
				char ch = m_Text[i];
				lineEnded = false;
				if(inQuotes)
				{
					if(ch != '"')
					{
						cell.Append(ch);
					}
					else if(i + 1 < m_Text.Length && m_Text[i + 1] == '"')
					{
						cell.Append('"');
						i++;
					}
					else
					{
						inQuotes = false;
					}
				}
				else if(ch == '"' && cell.Length == 0)
				{
					inQuotes = true;
				}
				else if(ch == ',')
				{
					record.Add(cell.ToString());
					cell.Length = 0;
				}
				else if(ch == '\r' || ch == '\n')
				{
					if(ch == '\r' && i + 1 < m_Text.Length && m_Text[i + 1] == '\n')
					{
						i++;
					}
					record.Add(cell.ToString());
					cell.Length = 0;
					records.Add(record);
					record = new List<string>();
					lineEnded = true;
				}
				else
				{
					cell.Append(ch);
				}
			}
			if(!lineEnded)
			{
				record.Add(cell.ToString());
				records.Add(record);
			}
			return(records);
		}
	}
}
