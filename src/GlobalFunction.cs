using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Small helpers shared by the game and the stage editor.
/// </summary>
public static class GlobalFunction
{
	/// <summary>
	/// Reads a flag saved by GetBoolToString; an unset key ("") reads false.
	/// </summary>
	public static bool GetStringToBool(string value)
	{
		return value == "true";
	}

	public static string GetBoolToString(bool value)
	{
		return value ? "true" : "false";
	}

	/// <summary>
	/// AES keyed by GameDefine.SecurityKey (32 characters, AES-256), Base64 text out.
	/// </summary>
	public static string encryption(string text)
	{
		using (Aes aes = CreateAes())
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV));
	}

	public static string Decrypt(string text)
	{
		using (Aes aes = CreateAes())
			return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), aes.IV));
	}

	static Aes CreateAes()
	{
		Aes aes = Aes.Create();
		aes.Key = Encoding.UTF8.GetBytes(GameDefine.SecurityKey);
		// A fixed IV taken from the key, so the same text always saves the same way.
		aes.IV = Encoding.UTF8.GetBytes(GameDefine.SecurityKey.Substring(0, 16));
		return aes;
	}

	/// <summary>
	/// Keeps only what a number can hold (digits, '-', '.') of an input field's text, dropping
	/// spaces, the caret and any prompt text; null when nothing is left.
	/// </summary>
	public static string getStringReplace(string text)
	{
		if (text == null)
			return null;
		StringBuilder sb = new StringBuilder();
		foreach (char c in text) {
			if ("0123456789-.".IndexOf(c) >= 0)
				sb.Append(c);
		}
		return sb.Length == 0 ? null : sb.ToString();
	}

	/// <summary>
	/// Direction from one point to another in degrees, clockwise from up (+y): right is 90, left
	/// -90. A ball angle turns the other way (its direction is (-sin a, cos a)), hence the
	/// editor's negation.
	/// </summary>
	public static float GetAngle(Vector3 from, Vector3 to)
	{
		return Mathf.Atan2(to.x - from.x, to.y - from.y) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Draws the 50 master-mode stages from the stage numbers of the Stage table.
	/// </summary>
	public static void setRandomstage()
	{
		List<int> pool = FileManager.Manager.stage;
		GameInstanse.Instance.stageList.Clear();
		for (int i = 0; i < 50; i++) {
			GameInstanse.Instance.stageList.Add(pool[UnityEngine.Random.Range(0, pool.Count)]);
		}
	}
}
