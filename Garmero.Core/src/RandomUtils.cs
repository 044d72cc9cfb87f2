/*
 * Returns a random integer from min inclusive to max exclusive.
 */
using System;

namespace Garmero.Core
{
	public class RandomUtils
	{
		public static int GetRandomNumber(int min, int max)
		{
			var rnd = new Random();

			return rnd.Next(min, max);
		}
	}
}
