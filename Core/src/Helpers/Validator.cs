using System;

namespace Torlatix.Infrastructure.Helpers
{
	public class Validator
	{
		public static Validator Default { get; } = new Validator();

		/// <summary>
		/// Throws ArgumentNullException, naming the parameter, when the value is null.
		/// </summary>
		public void ValidateParam(object value, string name)
		{
			if (value == null)
			{
				throw new ArgumentNullException(name);
			}
		}
	}
}
