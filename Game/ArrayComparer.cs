/*
 * Orders two objects by their `name` property, read and coerced to string at runtime, so arrays
 * can be sorted through the non-generic IComparer interface.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;

[Serializable]
public class ArrayComparer : IComparer
{
	#region IComparer implementation
	public virtual int Compare (object someObj, object otherObj)
	{
		string someName = (string)RuntimeServices.Coerce(RuntimeServices.GetProperty(someObj, "name"), typeof(string));
		string otherName = (string)RuntimeServices.Coerce(RuntimeServices.GetProperty(otherObj, "name"), typeof(string));
		// A null name sorts before any non-null name.
		return String.Compare(someName, otherName);
	}
	#endregion
}
