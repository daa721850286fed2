// Replacement of Rewired: ControlMapper, the controls remapping screen (namespace Rewired.UI.ControlMapper).
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
	public class ControlMapper : MonoBehaviour
	{
	}
}
