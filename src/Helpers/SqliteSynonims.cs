/*
 * Finds synonyms for a word in the pl_PL_s.s3db SQLite dictionary and returns them in the word's
 * grammatical form. The lower-cased word is looked up in Varieties to get its base form and
 * grammar columns. Synonym groups for that base come from Synonyms. If the word is its own base,
 * or has no Varieties row, each group maps every synonym to itself. Otherwise each group is
 * queried for varieties with the same grammar values. All queries share one open connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;

namespace CefSharp.Wpf.Example.Helpers
{
	public static class SqliteSynonims
	{
		public static List<Dictionary<string, string>> GetVarietySynonims(string word)
		{
			var dictionaryFilePath = Path.Combine(Paths.DirDictionaries, "pl_PL_s.s3db");

			var sb = new StringBuilder("<dictionary-db-password>");
			sb.Replace("A", "D");
			sb.Replace("#", (7).ToString());

			string connectionString = String.Format("Data Source={0};Version=3;Password={1};", dictionaryFilePath, sb);
			// Stays null when the base has no synonyms, so callers get null rather than an empty
			// list.
			List<Dictionary<string, string>> synonimsVariety = null;

			using (SQLiteConnection connection = new SQLiteConnection(connectionString))
			{
				connection.Open();
				word = word.ToLower();
				var wordinfo = getBaseWordInfo(connection, word);
				string baseOfWord = wordinfo != null ? wordinfo["Base"] : word;
				var wordSynonims = getSynonims(connection, baseOfWord);

				if (wordSynonims != null)
				{
					synonimsVariety = new List<Dictionary<string, string>>();
					// Only this branch has a non-null wordinfo, because a word missing from
					// Varieties keeps itself as its base; getVarietyWords depends on that.
					if (word != baseOfWord)
					{
						foreach (var synonims in wordSynonims)
						{
							var synonimVariety = getVarietyWords(connection, synonims, wordinfo);
							// Groups with no matching variety are dropped, so the list can be
							// shorter than the number of groups.
							if (synonimVariety != null)
								synonimsVariety.Add(synonimVariety);
						}

					}
					else
					{
						foreach (var synonims in wordSynonims)
						{
							var basicSynonim = new Dictionary<string, string>();
							foreach (var synonim in synonims)
							{
								// Key and value are the same word, matching the base-to-variety
								// shape of the other branch. A synonym repeated within one group
								// makes Add throw.
								basicSynonim.Add(synonim, synonim);
							}
							synonimsVariety.Add(basicSynonim);
						}
					}
				}

				return synonimsVariety;
			}
		}

		/// <summary>
		/// Returns null when the form is absent, and otherwise reads only the first row, so the
		/// first matching base decides the grammar. A database NULL becomes an empty string through
		/// ToString, which getVarietyWords turns into an IS NULL condition.
		/// </summary>
		private static Dictionary<string, string> getBaseWordInfo(SQLiteConnection connection, string word)
		{
			string sql = "SELECT distinct * FROM Varieties WHERE Variety = @word;";
			SQLiteCommand command = new SQLiteCommand(sql, connection);
			command.Parameters.AddWithValue("@word", word);
			SQLiteDataReader reader = command.ExecuteReader();

			Dictionary<string, string> resultRows = null;
			if (reader.HasRows)
			{
				resultRows = new Dictionary<string, string>();
				reader.Read();
				resultRows.Add("Base", reader["Base"].ToString());
				resultRows.Add("Klasa", reader["Klasa"].ToString());
				resultRows.Add("Liczba", reader["Liczba"].ToString());
				resultRows.Add("Przypadek", reader["Przypadek"].ToString());
				resultRows.Add("Rodzaj", reader["Rodzaj"].ToString());
				resultRows.Add("Osoba", reader["Osoba"].ToString());
				resultRows.Add("Stopien", reader["Stopien"].ToString());
				resultRows.Add("Negacja", reader["Negacja"].ToString());
				resultRows.Add("Przypuszczajacy", reader["Przypuszczajacy"].ToString());
				resultRows.Add("Rozkazujacy", reader["Rozkazujacy"].ToString());
				resultRows.Add("Przeszly", reader["Przeszly"].ToString());
			}
			reader.Close();
			return resultRows;
		}

		/// <summary>
		/// Each row is one group split on ';', so "a;b;c" gives ["a","b","c"]. Returns null, not an
		/// empty list, when the word has no rows.
		/// </summary>
		private static List<string[]> getSynonims(SQLiteConnection connection, string word)
		{
			string sql = "SELECT rowid, Synonym FROM Synonyms WHERE Word=@word;";
			SQLiteCommand command = new SQLiteCommand(sql, connection);
			command.Parameters.AddWithValue("@word", word);
			SQLiteDataReader reader = command.ExecuteReader();

			List<string[]> resultRows = null;
			if (reader.HasRows)
			{
				resultRows = new List<string[]>();
				while (reader.Read())
				{
					resultRows.Add(reader["Synonym"].ToString().Split(';'));
				}
			}
			reader.Close();
			return resultRows;
		}

		private static Dictionary<string, string> getVarietyWords(SQLiteConnection connection, string[] synonims, Dictionary<string, string> wordInfo)
		{
			// One placeholder per synonym: three synonyms give "@synonim0,@synonim1,@synonim2", so
			// values are bound rather than pasted into the SQL.
			string synonimsInString = string.Join(",", synonims.Select((synonim, index) => "@synonim" + index));
			// Each grammar column must equal the source word's value, or be NULL where that value
			// is empty. Numeric columns are CAST because the values arrive as strings.
			var conditionStringArray = new string[] {
					String.Format("SELECT * FROM Varieties WHERE Base IN({0})", synonimsInString),
					" AND " + (wordInfo["Klasa"].Length > 0 ? "Klasa=CAST(@Klasa AS NUMERIC)" : "Klasa is NULL"),
					" AND " + (wordInfo["Liczba"].Length > 0 ? "Liczba=CAST(@Liczba AS NUMERIC)" : "Liczba is NULL"),
					" AND " + (wordInfo["Przypadek"].Length > 0 ? "Przypadek=@Przypadek" : "Przypadek is NULL"),
					" AND " + (wordInfo["Rodzaj"].Length > 0 ? "Rodzaj=@Rodzaj" : "Rodzaj is NULL"),
					" AND " + (wordInfo["Osoba"].Length > 0 ? "Osoba=CAST(@Osoba AS NUMERIC)" : "Osoba is NULL"),
					" AND " + (wordInfo["Stopien"].Length > 0 ? "Stopien=CAST(@Stopien AS NUMERIC)" : "Stopien is NULL"),
					" AND " + (wordInfo["Negacja"].Length > 0 ? "Negacja=CAST(@Negacja AS NUMERIC)" : "Negacja is NULL"),
					" AND " + (wordInfo["Przypuszczajacy"].Length > 0 ? "Przypuszczajacy=CAST(@Przypuszczajacy AS NUMERIC)" : "Przypuszczajacy is NULL"),
					" AND " + (wordInfo["Przeszly"].Length > 0 ? "Przeszly=CAST(@Przeszly AS NUMERIC)" : "Przeszly is NULL"),
					" AND " + (wordInfo["Rozkazujacy"].Length > 0 ? "Rozkazujacy=CAST(@Rozkazujacy AS NUMERIC)" : "Rozkazujacy is NULL")
				};
			string sql = String.Join("", conditionStringArray);
			SQLiteCommand command = new SQLiteCommand(sql, connection);
			for (int i = 0; i < synonims.Length; i++)
			{
				command.Parameters.AddWithValue("@synonim" + i, synonims[i]);
			}
			// Binds only the columns that got an "=" condition above; both lists must name the
			// same columns or a placeholder is left unbound.
			foreach (var column in new[] { "Klasa", "Liczba", "Przypadek", "Rodzaj", "Osoba", "Stopien", "Negacja", "Przypuszczajacy", "Przeszly", "Rozkazujacy" })
			{
				if (wordInfo[column].Length > 0)
					command.Parameters.AddWithValue("@" + column, wordInfo[column]);
			}
			SQLiteDataReader reader = command.ExecuteReader();

			Dictionary<string, string> resultRows = null;
			if (reader.HasRows)
			{
				resultRows = new Dictionary<string, string>();
				while (reader.Read())
				{
					//Only the first variety with the base is added - do not add duplicates
					if (!resultRows.ContainsKey(reader["Base"].ToString()))
						resultRows.Add(reader["Base"].ToString(), reader["Variety"].ToString());
				}
			}
			reader.Close();
			return resultRows;
		}
	}
}
