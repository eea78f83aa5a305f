/*
 * Treats null, empty or whitespace-only strings alike by trimming before comparing.
 */
using System;

namespace RaltaVan.Utilities
{
	public static class StringUtils
	{
		public static bool IsNullOrWhiteSpace(string value)
		{
			return (value == null || value.Trim() == string.Empty);
		}
	}

}
