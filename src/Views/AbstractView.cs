/*
 * Empty base type that lets ViewsController hold the screens in one array.
 */
using UnityEngine;

namespace Views
{
	public abstract class AbstractView : MonoBehaviour
	{
	}
}
