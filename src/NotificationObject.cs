/*
 * Provides three helpers: a value holder that raises an event when its value changes, a marker
 * attribute for fields, and a base class that gives a MonoBehaviour subclass one shared scene
 * instance. The value holder compares values with CompareTo, so storing an equal value raises
 * nothing. The singleton base finds its instance lazily on first access and destroys any other
 * copy when that copy wakes.
 */
using System;
using UnityEngine;

public class NotificationObject<T> : IDisposable where T : IComparable
{
    public delegate void NotificationAction(T t);
    public event NotificationAction action;

    T data;

    public T Value
    {
        get
        {
            return this.data;
        }
        set
        {
            // A null current value counts as a change only when the new value is non-null;
            // otherwise CompareTo decides, so 5 to 5 does nothing while 5 to 6 stores 6 and
            // notifies.
            if (this.data == null ? value != null : this.data.CompareTo(value) != 0)
            {
                this.data = value;
                this.Notice();
            }
        }
    }
    //コンストラクタ
	public NotificationObject(T t){
		// Goes through the setter, but no handler can be attached yet, so nothing is notified.
		Value = t;
	}
	public NotificationObject(){}
	~NotificationObject(){
		this.Dispose ();
	}
	void Notice(){
		if(this.action != null){
			action(this.data);
		}
	}

	/// <summary>
	/// Clears every subscriber at once; the stored value stays readable.
	/// </summary>
	public void Dispose(){
		this.action = null;
	}

}

[global::System.AttributeUsage(global::System.AttributeTargets.Field)]
public class PersistentAmongPlayModeAttribute : Attribute {
}



/// <summary>
/// シングレトンモノビヘ
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// インスタンス
    /// </summary>
    private static T instance;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    protected SingletonMonoBehaviour() { }


    /// <summary>
    /// インスタンスを取得する
    /// </summary>
    /// <value>The instance.</value>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // The found object is cached in the static field, so later calls skip the scene
                // search until the field is null again.
                instance = (T)FindObjectOfType(typeof(T));

				if (instance == null)
				{
					Debug.LogError(typeof(T) + "is nothing");
				}
            }

            return instance;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected void Awake()
    {
        // チェック
        CheckInstance();
    }

    /// <summary>
    /// インスタンスのチェック
    /// </summary>
    protected bool CheckInstance()
    {
        // Each copy checks itself against Instance on Awake; a copy that is not the cached or
        // found instance destroys its whole GameObject and returns false.
        if (this == Instance) { return true; }
        else {
            // 同じインスタンスは破棄
            Destroy(gameObject);
            return false;
        }
    }
}
