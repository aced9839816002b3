/*
 * Holds a field's values as a List<T>. ValuesAsObject gives null for none, the bare value for one
 * and an object[] for several; Add appends another value's list and throws InvalidCastException if
 * its T differs.
 */
using System.Collections.Generic;
using System.Linq;

namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A field value whose values are of type T.
	/// </summary>
	public abstract class FieldValue<T> : FieldValue
	{
		public List<T> Values { get; set; } = new List<T>();

		public T FirstValue
		{
			get { return Values.FirstOrDefault(); }
			set { Values = new List<T> { value }; }
		}

		public override object ValuesAsObject
		{
			get
			{
				if (Values.Count == 0)
				{
					return null;
				}
				return Values.Count == 1 ? Values[0] : (object)Values.Cast<object>().ToArray();
			}
		}

		public override void Add(FieldValue other)
		{
			Values.AddRange(((FieldValue<T>)other).Values);
		}
	}
}
