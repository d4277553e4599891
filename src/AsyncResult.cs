/*
 * Extends lm with a completed-synchronously flag and a 64-bit result value that internal code sets
 * through SetResult.
 */
using System;

internal sealed class AsyncResult : lm
{
	private bool completedSynchronously;

	private ulong resultValue;

	public AsyncResult(AsyncCallback callback, object state)
		: base(callback, state)
	{
	}

	public bool GetCompletedSynchronously()
	{
		return completedSynchronously;
	}

	public void SetCompletedSynchronously(bool value)
	{
		completedSynchronously = value;
	}

	public ulong GetResultValue()
	{
		return resultValue;
	}

	private void SetResultValue(ulong code)
	{
		resultValue = code;
	}

	/// <summary>
	/// Internal entry point for setting the result; the setter itself stays private.
	/// </summary>
	internal void SetResult(ulong code)
	{
		SetResultValue(code);
	}
}
