/*
 * Holds a value and passes each newly assigned value to OnChangedValue subscribers.
 */
using UnityEngine;

public class ValueNotify<T>
{
	//Valueプロパティを変えた時、Changedイベントが代わりに通知する
	T _value;
	public ValueNotify(T _initialValue)
	{
		_value = _initialValue;
	}
	public event System.Action<T> OnChangedValue;
	public T Value
	{
		get { return _value; }
		set
		{
			// Notifies on every assignment, even when the value is unchanged.
			_value = value;
			if (OnChangedValue != null)
				OnChangedValue(_value);
		}
	}
}
