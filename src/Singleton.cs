using UnityEngine;

/// <summary>
/// Base of the scene's managers. Awake registers the instance and then calls onAwake; before that,
/// Instance looks the component up in the scene, as PoolManager.Instance does.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance = null;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this as T;
		onAwake();
	}

	protected virtual void onAwake()
	{

	}
}
