using System;

namespace Scannify
{
	/// <summary>A service found on a connected device: its category and name.</summary>
	public class BaseServiceData : IComparable
	{
		private readonly CategoryServiceData category;
		private readonly string name;

		public BaseServiceData(CategoryServiceData category, string name)
		{
			this.category = category;
			// Stored as empty, so getName never returns null.
			this.name = name ?? string.Empty;
		}

		public CategoryServiceData getCategory() { return category; }
		public string getName() { return name; }

		/// <summary>
		/// Sorts by category in enum order, then by name ordinally. This sorts before null or any
		/// object of another type.
		/// </summary>
		public int CompareTo(object obj)
		{
			BaseServiceData other = obj as BaseServiceData;
			if (other == null) return -1;
			int c = category.CompareTo(other.category);
			return c != 0 ? c : string.CompareOrdinal(name, other.name);
		}
	}
}
