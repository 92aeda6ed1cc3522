/*
 * Delegate type taking optional string event data and an optional callback action.
 */
using System;

public delegate void ConcatenedAction(string[] eventData = null, Action outputMethod = null);
