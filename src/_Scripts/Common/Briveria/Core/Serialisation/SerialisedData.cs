/*
 * An abstract pair of methods that stores a reference type T in serialisable fields and rebuilds
 * it.
 */
using UnityEngine;

namespace Briveria.Core.Serialisation
{
	[System.Serializable]
	public abstract class SerialisedData<T> where T : class
	{
		public abstract void Serialise(T dataToSerialise);

		public abstract T Deserialise();
	}
}
