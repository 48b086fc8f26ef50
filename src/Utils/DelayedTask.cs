/*
 * Runs a callback once after a delay in seconds through Invoke, then destroys its own GameObject,
 * which survives scene loads meanwhile. Set DelayTime before RunDelayedTask, because the delay is
 * read when the call is scheduled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Utils
{
	public class DelayedTask : MonoBehaviour
	{
		[SerializeField] private UnityAction _delayedCallback;
		private float _delayTime;

		private bool _isStarted;
		
		public DelayedTask(UnityAction delayedCallback, float delayTime)
		{
			_delayedCallback = delayedCallback;
			_delayTime = delayTime;
		}

		public float DelayTime
		{
			get => _delayTime;
			set => _delayTime = value;
		}

		public UnityAction DelayedCallback
		{
			get => _delayedCallback;
			set => _delayedCallback = value;
		}

		private void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public void RunDelayedTask()
		{
			// This guard stops a second call from scheduling the callback twice.
			if (_isStarted) return;
			
			_isStarted = true;
			
			Invoke(nameof(CallFunction), _delayTime);
		}

		private void CallFunction()
		{
			_delayedCallback?.Invoke();

			Destroy(gameObject);
		}
	}
}
