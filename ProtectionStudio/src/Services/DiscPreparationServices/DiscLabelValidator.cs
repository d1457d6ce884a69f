/*
 * Reduces a disc label to at most 16 characters that are all ASCII letters, digits or underscores,
 * and tells whether a label already has that form by comparing it with its reduced copy.
 */
using System;
using System.Collections.Generic;

namespace ProtectionStudio.Services.DiscPreparationServices
{
	/// <summary>
	/// 磁盘卷标验证器
	/// </summary>
	internal class DiscLabelValidator
	{
		/// <summary>
		/// 对磁盘卷标进行检查
		/// </summary>
		/// <param name="source">磁盘卷标</param>
		/// <returns>校验后的磁盘卷标</returns>
		public static string ValidateDiscLabel(string source)
		{
			string newString = source;
			if (newString.Length > 16)
				newString = newString.Remove(16, newString.Length - 16);
			for (int i = 0; i < newString.Length; i++)
			{
				if (
					((newString[i] < 'a') || (newString[i] > 'z')) &&
					((newString[i] < 'A') || (newString[i] > 'Z')) &&
					((newString[i] < '0') || (newString[i] > '9')) &&
					(newString[i] != '_')
					)
				{
					newString = newString.Remove(i, 1);
					// Step back so the character shifted into position i is checked too.
					--i;
				}
			}
			newString = newString.TrimStart(' ');
			return newString;
		}
		/// <summary>
		/// 检查磁盘卷标是否合格
		/// </summary>
		/// <param name="discLabel">磁盘卷标</param>
		/// <returns>如果磁盘卷标合格返回真</returns>
		public static bool CheckDiscLabel(string discLabel)
		{
			// True only when reduction changes nothing.
			return discLabel == ValidateDiscLabel(discLabel);
		}
	}
}
