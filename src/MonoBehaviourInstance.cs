using UnityEngine;

/// <summary>
/// MonoBehavior를 Template1으로 받는다
/// 파생 클래스는 static Instance 레퍼런스를 갖게된다.
/// Awake 함수를 정의하려거든 override로 _Awake를 사용하라 (protected virtual)
/// OnDestroy 함수를 정의하려거든 override로 _OnDestroy를 사용하라 (protected virtual)
/// </summary>
public class MonoBehaviourInstance<T> : MonoBehaviour where T : MonoBehaviourInstance<T>
{
	static T _instance;
	public static T Instance 
	{
		get 
		{
			if ( _instance == null )
			{
				var type = typeof(T);
				_instance = FindObjectOfType( type ) as T;
			}
			return _instance;
		}
	}
	
	public static T instance
	{
		get { return Instance; }
	}

	public static T inst
	{
		get { return Instance; }
	}

	protected virtual void _Awake() { }
	protected virtual void _OnDestroy() { }

	void Awake()
    {
		if ( _instance == null )
			_instance = this as T;
		else if ( _instance != this )
		{
			// 새로 생성된 인스턴스는 _Awake() 작업을 하지 않는다.
			return;
		}
		
		_Awake();
	}
	
	void OnDestroy()
    {
		if ( _instance == this )
		{
			_instance = null;
			_OnDestroy();
		}
	}
}
