/*
 * Holds a serialized start button reference and has no behaviour of its own.
 */
using UnityEngine.UI;

namespace Views
{
	using UnityEngine;

	public class UpdatedView : AbstractView
	{
		[SerializeField] private Button _startApplicationButton;
	}
}
