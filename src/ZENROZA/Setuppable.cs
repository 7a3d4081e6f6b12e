/*
 * Declares a single parameterless setup callback for implementing types.
 */
using UnityEngine;

namespace ZENROZA
{ 
	public interface Setuppable
	{
		void SetupOnFirstUpdate();
	}
}
