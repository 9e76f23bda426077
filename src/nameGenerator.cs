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
		string[] array = textAsset.text.Replace("\r\n", "\n").Split("\n"[0]);
		// flag starts true, so every non-empty line except the header is collected.
		bool flag = true;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] == "FirstNames:")
			{
				flag = true;
			}
			else if (!(array[i] == string.Empty) && flag)
			{
				firstnames.Add(array[i]);
			}
		}
	}

	private string generateName()
	{
		// Throws if no names were loaded.
		return firstnames[Random.Range(0, firstnames.Count)];
	}
}
