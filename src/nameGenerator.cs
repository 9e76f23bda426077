using System.Collections.Generic;
using UnityEngine;

public class nameGenerator : MonoBehaviour
{
	public static nameGenerator instance;

	public List<string> firstnames;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		TextAsset textAsset = Resources.Load<TextAsset>("Names");
		// CRLF line endings are read as '\n', so no name keeps a trailing '\r'.
		string[] lines = textAsset.text.Replace("\r\n", "\n").Split('\n');
		// readingFirstNames starts true, so every non-empty line except the header is collected.
		bool readingFirstNames = true;
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i] == "FirstNames:")
			{
				readingFirstNames = true;
			}
			else if (lines[i] != string.Empty && readingFirstNames)
			{
				firstnames.Add(lines[i]);
			}
		}
	}

	private string generateName()
	{
		// Throws if no names were loaded.
		return firstnames[Random.Range(0, firstnames.Count)];
	}
}
