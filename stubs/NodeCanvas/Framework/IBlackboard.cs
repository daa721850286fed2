// Replacement of NodeCanvas: IBlackboard, what tasks and parameters read and write variables through.
using System;
using System.Collections.Generic;

namespace NodeCanvas.Framework
{
	public interface IBlackboard
	{
		string name { get; }

		Variable AddVariable(string varName, object value);

		Variable AddVariable(string varName, Type type);

		Variable GetVariable(string varName, Type ofType = null);

		Variable<T> GetVariable<T>(string varName);

		T GetValue<T>(string varName);

		Variable SetValue(string varName, object value);
	}
}
