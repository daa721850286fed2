// Stand-in of the Unity engine: ISerializationCallbackReceiver, called around (de)serialisation.
namespace UnityEngine
{
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}
}
