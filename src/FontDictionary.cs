/*
 * Builds a lookup from a text key to where its glyph sits in a font texture, parsing each "id,u,v"
 * string once in the constructor so that lookups only copy three integers out.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace TormeBex
{
	/// <summary>
	/// 文字の辞書
	/// </summary>
	public class FontDictionary
	{
		private System.Collections.Hashtable fontDictionary = new System.Collections.Hashtable();

		public FontDictionary(Dictionary<string, string> fontDictionary)
		{
			foreach (KeyValuePair<string, string> item in fontDictionary)
			{
				// Each value is split on commas and must hold at least three integers; a shorter
				// or non-numeric value throws here and stops construction.
				string[] str = item.Value.Split(',');
				FontDictionaryData fontDictionaryData;
				fontDictionaryData.textureID = int.Parse(str[0]);
				fontDictionaryData.textureU = int.Parse(str[1]);
				fontDictionaryData.textureV = int.Parse(str[2]);

				this.fontDictionary[item.Key] = fontDictionaryData;
			}
		}

		public void GetFontDictionaryData(string key, out FontDictionaryData fontDictionaryDataOut)
		{
			// Hashtable returns null for a missing key, so an unknown key gives textureID -1 with
			// zero coordinates instead of throwing.
			if (this.fontDictionary[key] == null)
			{
				fontDictionaryDataOut.textureID = -1;
				fontDictionaryDataOut.textureU = 0;
				fontDictionaryDataOut.textureV = 0;
				return;
			}

			FontDictionaryData fontDictionaryData = (FontDictionaryData)this.fontDictionary[key];
			fontDictionaryDataOut.textureID = fontDictionaryData.textureID;
			fontDictionaryDataOut.textureU = fontDictionaryData.textureU;
			fontDictionaryDataOut.textureV = fontDictionaryData.textureV;
		}
	}
}
