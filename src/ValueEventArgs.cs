/*
 * Carries one value of type T0 with an event, rejecting null when constructed; GetValue returns
 * that stored value.
 */
using System;

internal sealed class ValueEventArgs<T0> : EventArgs
{
	private T0 value;

	public ValueEventArgs(T0 value)
	{
		// Non-nullable value types always pass this check.
		if (value == null)
		{
			throw new ArgumentNullException(StringLookup.GetString(-1377214997));
		}
		this.SetValue(value);
	}

	public T0 GetValue()
	{
		return this.value;
	}

	private void SetValue(T0 value)
	{
		this.value = value;
	}
}
