/*
 * Interface for types that lower their value by a float amount.
 */
using UnityEngine;

namespace ProgressBar.Utils
{
	public interface IDecrementable
	{
		void DecrementValue(float dec);
	}
}
