using System;
using System.Collections;
using System.Text;
using Claunia.PropertyList;

/// <summary>
/// Reads property lists (the price, shop and sequencer files) into Hashtables: dictionaries become
/// Hashtable, arrays ArrayList, strings string, integers int, reals float, booleans bool and dates
/// DateTime. The parsing itself is plist-cil's, which reads numbers the same on every culture.
/// </summary>
public static class PListManager
{
	public static bool ParsePListFile(string xmlFile, ref Hashtable plist)
	{
		try
		{
			return Fill(PropertyListParser.Parse(xmlFile), ref plist);
		}
		catch (Exception)
		{
			return false;
		}
	}

	public static bool ParsePListFromString(string xmlText, ref Hashtable plist)
	{
		try
		{
			return Fill(PropertyListParser.Parse(Encoding.UTF8.GetBytes(xmlText)), ref plist);
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Adds the root dictionary's entries to plist; false when the root is not a dictionary.
	/// </summary>
	private static bool Fill(NSObject root, ref Hashtable plist)
	{
		Hashtable table = ToValue(root) as Hashtable;
		if (table == null)
		{
			return false;
		}
		if (plist == null)
		{
			plist = new Hashtable();
		}
		foreach (DictionaryEntry entry in table)
		{
			plist[entry.Key] = entry.Value;
		}
		return true;
	}

	private static object ToValue(NSObject o)
	{
		if (o is NSDictionary)
		{
			Hashtable table = new Hashtable();
			foreach (var pair in (NSDictionary)o)
			{
				table[pair.Key] = ToValue(pair.Value);
			}
			return table;
		}
		if (o is NSArray)
		{
			ArrayList list = new ArrayList();
			foreach (NSObject item in (NSArray)o)
			{
				list.Add(ToValue(item));
			}
			return list;
		}
		if (o is NSNumber)
		{
			NSNumber n = (NSNumber)o;
			if (n.isBoolean())
			{
				return n.ToBool();
			}
			if (n.isInteger())
			{
				return n.ToInt();
			}
			return n.floatValue();
		}
		if (o is NSString)
		{
			return ((NSString)o).Content;
		}
		if (o is NSDate)
		{
			return ((NSDate)o).Date;
		}
		return null;
	}
}
