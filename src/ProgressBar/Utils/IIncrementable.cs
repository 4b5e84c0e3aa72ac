/*
 * Interface for types that raise their value by a float amount.
 */
using UnityEngine;

namespace ProgressBar.Utils
{
	public interface IIncrementable
	{
		void IncrementValue(float inc);
	}
}
